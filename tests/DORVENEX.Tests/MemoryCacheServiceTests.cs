/*
 * Checks that MemoryCacheService.Retrieve calls its loader on a miss, keeps the loaded value only
 * when it is not null, and answers later calls from the cache without loading again.
 */
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Services;
using Xunit;

namespace DORVENEX.Tests
{
    public class MemoryCacheServiceTests
    {
        [Fact]
        public async Task RetrieveLoadsOnMissAndKeepsOnlyNonDefaultValues()
        {
            // The cache is one static dictionary; no enum member has this value, so nothing else uses it.
            var key = (MemoryCacheKey)1001;
            var cache = new MemoryCacheService();
            var calls = 0;
            try
            {
                Assert.Null(await cache.Retrieve(key, () => Task.FromResult<string>(null)));
                Assert.False(cache.ContainsValue(key));

                // Even after null is saved under the key, the next Retrieve loads, and only the
                // first loader runs.
                cache.Save<string>(key, null);
                Assert.Equal("first", await cache.Retrieve(key, () => { calls++; return Task.FromResult("first"); }));
                Assert.Equal("first", await cache.Retrieve(key, () => { calls++; return Task.FromResult("second"); }));
                Assert.Equal(1, calls);
            }
            finally
            {
                // Removing in finally clears the shared entry even when an assertion fails.
                cache.Remove(key);
            }
        }
    }
}
