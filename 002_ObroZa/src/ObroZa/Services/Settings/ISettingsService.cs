/*
 * Declares key-value settings for bool and string values, plus two integer properties.
 */
using System.Threading.Tasks;

namespace ObroZa.Services.Settings
{
    public interface ISettingsService
    {
        /// <summary>
        /// Writes return a Task while the matching reads are synchronous.
        /// </summary>
        Task AddOrUpdateValue(string key, bool value);
        Task AddOrUpdateValue(string key, string value);
        int CurrentPlayer { get; set; }
        bool GetValueOrDefault(string key, bool defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        int VideoAspect { get; set; }
    }
}
