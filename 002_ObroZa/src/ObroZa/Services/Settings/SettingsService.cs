/*
 * Keeps settings in Application.Current.Properties and saves them after every write. A read falls
 * back to the given default when the key is missing or holds a value of another type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.Services.Settings
{
    public class SettingsService : ISettingsService
    {
        private const string CurrentPlayerKey = "CurrentPlayer";
        private const string VideoAspectKey = "VideoAspect";

        private static IDictionary<string, object> Properties => Application.Current.Properties;

        public Task AddOrUpdateValue(string key, bool value) => AddOrUpdate(key, value);

        public Task AddOrUpdateValue(string key, string value) => AddOrUpdate(key, value);

        public bool GetValueOrDefault(string key, bool defaultValue) => GetValueOrDefault<bool>(key, defaultValue);

        public string GetValueOrDefault(string key, string defaultValue) => GetValueOrDefault<string>(key, defaultValue);

        public int CurrentPlayer
        {
            // With an int default, this call resolves to the generic GetValueOrDefault<int>,
            // because the public overloads take bool or string.
            get => GetValueOrDefault(CurrentPlayerKey, 0);
            set => AddOrUpdate(CurrentPlayerKey, value);
        }

        public int VideoAspect
        {
            get => GetValueOrDefault(VideoAspectKey, 0);
            set => AddOrUpdate(VideoAspectKey, value);
        }

        private static Task AddOrUpdate(string key, object value)
        {
            // The Properties dictionary is shared by the whole app, and SavePropertiesAsync
            // persists all of its keys, not only this one.
            Properties[key] = value;
            return Application.Current.SavePropertiesAsync();
        }

        private static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            // The type test compares the exact stored type. If "VideoAspect" held the string "1",
            // this would return the default 0, not 1.
            return Properties.TryGetValue(key, out var value) && value is T result ? result : defaultValue;
        }
    }
}
