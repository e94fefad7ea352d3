/*
 * Hands an SQLite connection to a caller-supplied callback through one method.
 */
using System;
using SQLite;

namespace QuasaNor.Client.Data
{
    public interface IDatabaseService
    {
        void RunLockedActionOnConnection(Action<SQLiteConnection> action);
    }
}
