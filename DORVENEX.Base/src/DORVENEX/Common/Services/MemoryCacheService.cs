/*
 * Caches values in one static dictionary keyed by MemoryCacheKey, so every instance shares the
 * same entries. Retrieve first reads through Get. On a miss it awaits the caller's loader and
 * stores any non-default result with Save. Reads, writes and removals run under one lock that all
 * instances share, as they share the dictionary.
 */
using System;
using System.Collections.Generic;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using System.Threading.Tasks;

namespace DORVENEX.Common.Services
{
    public class MemoryCacheService : IMemoryCacheService
    {
        private static readonly object _lock = new object();
        public MemoryCacheService()
        {
        }

        /// <summary>
        /// Holds values of any type as object, so a key must be read with the same T it was saved
        /// with.
        /// </summary>
        private static Dictionary<MemoryCacheKey, object> _storage = new Dictionary<MemoryCacheKey, object>();

        public T Get<T>(MemoryCacheKey key)
        {
            lock (_lock)
            {
                if (!_storage.ContainsKey(key))
                {
                    return default(T);
                }
                // If the stored value is of another type, this cast throws InvalidCastException.
                return (T)_storage[key];
            }
        }

        public async Task<T> Retrieve<T>(MemoryCacheKey key, Func<Task<T>> retrievalFunction)
        {
            var retVal = Get<T>(key);
            // A stored default value such as null or 0 counts as a miss, so the loader runs again
            // on every call for that key.
            if (object.Equals(retVal,default(T)))
            {
                retVal = await retrievalFunction.Invoke();
                if (!object.Equals(retVal,default(T)))
                {
                    Save<T>(key, retVal);
                }
            }

            return retVal;
        }

        public void Save<T>(MemoryCacheKey key, T item)
        {
            lock (_lock)
            {
                _storage[key] = item;
            }
        }

        public void Remove(MemoryCacheKey key)
        {
            lock (_lock)
            {
                _storage.Remove(key);
            }
        }

        public bool ContainsValue(MemoryCacheKey key)
        {
            lock (_lock)
            {
                return _storage.ContainsKey(key);
            }
        }
    }
}
