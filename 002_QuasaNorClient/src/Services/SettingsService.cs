/*
 * Stores typed settings as string key–value rows in a Settings table through IDatabaseService.
 * Keys are lowercased on both write and read, so lookups ignore case. Values pass through
 * CommonHelper.To to and from strings. Set finds any existing row and then inserts or updates it;
 * Get returns a caller-supplied default when no row exists.
 */
namespace QuasaNor.Client.Services
{
    using System.Linq;
    using Android.Runtime;
    using QuasaNor.Client.Data;
    using Noodle;
    using SQLite;

    [Android.Runtime.Preserve(AllMembers = true)]
    public class SettingsService : ISettingsService
    {
        private readonly IDatabaseService _databaseService;

        public SettingsService(IDatabaseService databaseService)
        {
            _databaseService = databaseService;
        }

        public void Set<T>(string key, T value)
        {
            // A null or empty key throws InvalidOperationException here and in Get.
            if (string.IsNullOrEmpty(key))
            {
                throw new System.InvalidOperationException("You must provide a key");
            }
            Setting setting = null;
            // Because Get lowercases as well, Theme and theme name the same setting.
            var newKey = key.ToLower();

            _databaseService.RunLockedActionOnConnection(c => setting = c.Table<Setting>().FirstOrDefault(x => x.Key == newKey));
            if (setting == null) setting = new Setting();
            setting.Key = newKey;
            setting.Value = CommonHelper.To<string>(value);
            _databaseService.RunLockedActionOnConnection(connection =>
            {
                // An Id of 0 marks a row not yet stored; the AutoIncrement key assigns the real Id
                // on insert.
                if (setting.Id == 0)
                {
                    connection.Insert(setting);
                }
                else
                {
                    connection.Update(setting);
                }
            });
        }

        public T Get<T>(string key)
        {
            // With no row, this returns default(T), such as 0 for int or null for string.
            return Get<T>(key, default(T));
        }

        public T Get<T>(string key, T defaultValue)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new System.InvalidOperationException("You must provide a key");
            }
            Setting setting = null;
            _databaseService.RunLockedActionOnConnection(connection =>
                {
                    var newKey = key.ToLower();
                    setting = connection.Table<Setting>().FirstOrDefault(x => x.Key == newKey);
                });
            if (setting == null) return defaultValue;
            return CommonHelper.To(setting.Value, defaultValue);
        }

        [Table("Settings")]
        [Android.Runtime.Preserve(AllMembers = true)]
        internal class Setting
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }

            [Column("Key")]
            public string Key { get; set; }

            [Column("Value")]
            public string Value { get; set; }
        }
    }
}
