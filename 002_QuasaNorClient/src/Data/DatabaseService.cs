/*
 * Opens the app's SQLite database file, creates its tables once at construction, and then gives
 * callers short-lived connections through RunLockedActionOnConnection, one caller at a time per
 * instance. Every connection stores DateTime values as ticks, so rows are written and read in the
 * same format.
 */
using System;
using System.IO;
using SQLite;
using QuasaNor.Client.Domain;
using QuasaNor.Client.Services;
using Android.Runtime;
using Newtonsoft.Json;

namespace QuasaNor.Client.Data
{
    #region Database abstraction

    [Android.Runtime.Preserve(AllMembers = true)]
    public class DatabaseService : IDatabaseService
    {
        public DatabaseService () 
        {
            // Creates each mapped table if it is absent. The settings table type is nested inside
            // SettingsService.
            using (var conn = new SQLiteConnection(DatabasePath, storeDateTimeAsTicks: true))
            {
                conn.CreateTable(typeof(StoredDevice));
                conn.CreateTable(typeof(StoredCase));
                conn.CreateTable(typeof(StoredMediaItem));
                conn.CreateTable(typeof(StoredAnnotation));
                conn.CreateTable(typeof(StoredCoversheet));
                conn.CreateTable(typeof(StoredSurgicalDescription));
                conn.CreateTable(typeof(SettingsService.Setting));
            }
        }

        /// <summary>
        /// Guards RunLockedActionOnConnection. Because it is per instance, it only serializes
        /// callers that share this service.
        /// </summary>
        private object _lock = new object();

        private SQLiteConnection GetConnection ()
        {
            return new SQLiteConnection (DatabasePath, storeDateTimeAsTicks: true);
        }

        public void RunLockedActionOnConnection (Action<SQLiteConnection> action)
        {
            lock (_lock)
            {
                // A new connection is opened for each action and disposed when the action returns,
                // so the action must not keep it.
                using (SQLiteConnection connection = GetConnection())
                {
                    action (connection);
                }
            }
        }

        /// <summary>
        /// A replaceable static delegate. DatabasePath calls it on every read, so assigning a new
        /// delegate redirects all later connections.
        /// </summary>
        public static Func<String> GetDatabasePath = () => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "medxmobile.db");
        public static String DatabasePath { get { return GetDatabasePath(); } }
    }

    #endregion
}
