/*
 * Holds seven in-memory caches, each reached through a fixed name string that GetCachedItem,
 * SetCacheItem and RemoveFromCache map to one field by switch; unknown names read as null and are
 * ignored on write and remove. GetCacheManager hands out one lazily created shared instance, so
 * callers that use it see the same stored objects. Most caches overwrite on set, while
 * ProjectCache keeps the first value for a key except for the WBS key.
 */
using System.Runtime.Caching;

namespace RenneBex.Services
{
    internal class CacheManager : ICacheManager
    {

        /// <summary>
        /// Each field is a separate MemoryCache; the names given in the constructor match the
        /// switch labels, though the fields are named differently, as with TaskDataItemCache held
        /// in _predSuccessorResourceCache.
        /// </summary>
        ObjectCache _projectCache;
        ObjectCache _taskCache;
        ObjectCache _predSuccessorResourceCache;
        ObjectCache _leafNodesCache;
        ObjectCache _resourcesCache;
        ObjectCache _predecessorCache;
        ObjectCache _successorCache;
        /// <summary>
        /// Backs GetCacheManager; the constructor is public as well, so an instance made with new
        /// holds its own caches apart from this one.
        /// </summary>
        private static CacheManager _cacheManager;

        /// <summary>
        /// Creates Cache instances
        /// </summary>
        public CacheManager() 
        {
            _projectCache = new MemoryCache("ProjectCache");
            _taskCache = new MemoryCache("TaskCache");
            _predSuccessorResourceCache = new MemoryCache("TaskDataItemCache");
            _leafNodesCache = new MemoryCache("LeafTasksCache");
            _resourcesCache = new MemoryCache("ResourceCache");
            _predecessorCache = new MemoryCache("PredecessorCache");
            _successorCache = new MemoryCache("SuccessorCache");
        }

        /// <summary>
        /// Gets an instance of cache manager
        /// </summary>
        /// <returns></returns>
        public static CacheManager GetCacheManager()
        {
            // Created on the first call and returned unchanged on every later call.
            if (_cacheManager == null)
             _cacheManager = new CacheManager();
             return _cacheManager;
        }

        /// <summary>
        /// Gets a cached item based on cache name and key
        /// </summary>
        /// <param name="cacheName">Cache to retrieve item from</param>
        /// <param name="key">Key value</param>
        /// <returns></returns>
        public CacheItem GetCachedItem(string cacheName, string key)
        {
            // Names are compared exactly and case-sensitively; a key absent from the chosen cache
            // makes GetCacheItem return null, the same as an unknown cache name.
            switch (cacheName)
            {
                case "ProjectCache":
                    return _projectCache.GetCacheItem(key);
                case "TaskCache":
                    return _taskCache.GetCacheItem(key);
                case "TaskDataItemCache":
                    return _predSuccessorResourceCache.GetCacheItem(key);
                case "LeafTasksCache":
                    return _leafNodesCache.GetCacheItem(key);
                case "ResourceCache":
                    return _resourcesCache.GetCacheItem(key);
                case "PredecessorCache":
                    return _predecessorCache.GetCacheItem(key);
                case "SuccessorCache":
                    return _successorCache.GetCacheItem(key);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Adds an object to a cache
        /// </summary>
        /// <param name="cacheName">Cache name</param>
        /// <param name="key">Key value</param>
        /// <param name="value">Object</param>
        public void SetCacheItem(string cacheName, string key, object value)
        {
            switch (cacheName)
            {
                // The task cache and the caches below use Set, which replaces an existing value.
                case "TaskCache":
                    // No expiration or eviction policy is passed, so items stay until removed or
                    // evicted by memory pressure.
                    _taskCache.Set(key, value, null);
                    break;
                case "TaskDataItemCache":
                    _predSuccessorResourceCache.Set(key, value, null);
                    break;
                case "LeafTasksCache":
                    _leafNodesCache.Set(key, value, null);
                    break;
                case "ResourceCache":
                    _resourcesCache.Set(key, value, null);
                    break;
                case "PredecessorCache":
                    _predecessorCache.Set(key, value, null);
                    break;
                case "SuccessorCache":
                    _successorCache.Set(key, value, null);
                    break;    
                case "ProjectCache":
                    // Add leaves an existing entry in place, so for most keys the first stored
                    // value wins: setting key P to A then B keeps A. Only WBS is removed first, so
                    // a second WBS value replaces the first.
                    if (key.Equals("WBS") && _projectCache.Contains(key))
                    {
                        _projectCache.Remove(key);
                    }
                    _projectCache.Add(key, value, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes an item from cache based on cache name and key value
        /// </summary>
        /// <param name="cacheName">Cache name</param>
        /// <param name="key">Key value</param>
        public void RemoveFromCache(string cacheName, string key)
        {
            // Removing a key that is not present, or using an unknown cache name, has no effect.
            switch (cacheName)
            {
                case "ProjectCache":
                    _projectCache.Remove(key);
                    break;
                case "TaskCache":
                    _taskCache.Remove(key);
                    break;
                case "TaskDataItemCache":
                    _predSuccessorResourceCache.Remove(key);
                    break;
                case "LeafTasksCache":
                    _leafNodesCache.Remove(key);
                    break;
                case "ResourceCache":
                    _resourcesCache.Remove(key);
                    break;
                case "PredecessorCache":
                    _predecessorCache.Remove(key);
                    break;
                case "SuccessorCache":
                    _successorCache.Remove(key);
                    break;
                default:
                    break;
            }

        }


    }
}
