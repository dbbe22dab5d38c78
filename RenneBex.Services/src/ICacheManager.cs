#region usings

using System.Runtime.Caching;

#endregion

namespace RenneBex.Services
{
    /// <summary>
    /// Reads, stores and removes items of a named cache.
    /// </summary>
    public interface ICacheManager
    {
        /// <summary>
        /// Every operation takes both cache name and key, so one key may exist in several caches.
        /// </summary>
        CacheItem GetCachedItem(string cacheName, string key);
        void SetCacheItem(string cacheName, string key, object value);
        void RemoveFromCache(string cacheName, string key);
    }
}
