/*
 * Generic key-value settings access, with a Get overload that takes a default value.
 */
using Noodle;

namespace QuasaNor.Client.Services
{
    public interface ISettingsService
    {
        void Set<T>(string key, T value);
        T Get<T>(string key);
        T Get<T>(string key, T defaultValue);
    }
}
