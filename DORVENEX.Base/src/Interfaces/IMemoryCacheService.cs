/*
 * Defines the keyed in-memory cache. Retrieve calls a supplied async loader when a key holds
 * nothing, and ContainsValue tests whether a key is present without reading it.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;

namespace DORVENEX.Base.Interfaces
{
    public interface IMemoryCacheService
    {
        T Get<T>(MemoryCacheKey key);

        Task<T> Retrieve<T>(MemoryCacheKey key, Func<Task<T>> retrievalFunction);

        void Save<T>(MemoryCacheKey key, T item);

        void Remove(MemoryCacheKey key);

        bool ContainsValue(MemoryCacheKey key);
    }
}
