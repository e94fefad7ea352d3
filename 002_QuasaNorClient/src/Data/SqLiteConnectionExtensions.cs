/*
 * Adds a delete-by-primary-key helper to SQLite connections that takes the table type at run time.
 */
using System;
using SQLite;

namespace QuasaNor.Client.Data
{
    public static class SqLiteConnectionExtensions
    {
        public static int Delete(this SQLiteConnection connection, object primaryKey, Type tableType)
        {
            TableMapping map = connection.GetMapping(tableType);
            TableMapping.Column pk = map.PK;
            if (pk == null) { throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK"); }
            // The key is bound as a parameter. The result is the number of rows removed, which is
            // 0 when no row matches.
            string query = string.Format("delete from \"{0}\" where \"{1}\" = ?", map.TableName, pk.Name);
            return connection.Execute(query, primaryKey);
        }
    }
}
