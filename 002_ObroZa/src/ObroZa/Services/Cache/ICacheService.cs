/*
 * Declares a cache contract: an Init call plus two asynchronous lookups.
 */
using System;
using System.Threading.Tasks;

namespace ObroZa.Services.Cache
{
    public interface ICacheService
    {
        void Init();
        Task<string> GetIdAsync(bool forceRefresh = false);
        /// <summary>
        /// Keyed by both a product id and a content id.
        /// </summary>
        Task<DateTime> GetLastAccessUtcAsync(long productId, long contentId, bool forceRefresh = false);
    }
}
