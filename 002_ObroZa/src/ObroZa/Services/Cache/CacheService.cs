/*
 * Keeps values in the MonkeyCache barrel with a ten-year expiry: an installation id, and a
 * first-recorded access time for each product and content pair.
 */
using System;
using System.Threading.Tasks;
using MonkeyCache.LiteDB;

namespace ObroZa.Services.Cache
{
    public class CacheService : ICacheService
    {
        private const string IdKey = "InstallationId";
        private static readonly TimeSpan ExpireIn = TimeSpan.FromDays(3650);

        public void Init()
        {
            // Must run before the other methods, because Barrel.Current needs ApplicationId.
            Barrel.ApplicationId = "ObroZa";
        }

        public Task<string> GetIdAsync(bool forceRefresh = false)
        {
            return Task.FromResult(GetOrAdd(IdKey, forceRefresh, () => Guid.NewGuid().ToString()));
        }

        public Task<DateTime> GetLastAccessUtcAsync(long productId, long contentId, bool forceRefresh = false)
        {
            // For product 7 and content 12 the key is "LastAccessUtc-7-12". The first call stores
            // the current time, and later calls return that first time unless forceRefresh is set.
            return Task.FromResult(GetOrAdd($"LastAccessUtc-{productId}-{contentId}", forceRefresh, () => DateTime.UtcNow));
        }

        /// <summary>
        /// With forceRefresh a new value is always made and overwrites the stored one, so a forced
        /// GetIdAsync replaces the installation id.
        /// </summary>
        private static T GetOrAdd<T>(string key, bool forceRefresh, Func<T> create)
        {
            if (!forceRefresh && Barrel.Current.Exists(key))
                return Barrel.Current.Get<T>(key);

            var value = create();
            Barrel.Current.Add(key, value, ExpireIn);
            return value;
        }
    }
}
