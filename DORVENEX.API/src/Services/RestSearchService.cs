/*
 * Supports search. Hot-search terms and search parameters are each loaded through the memory
 * cache, and FormatSearchUrl builds a search URL from the cached parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.API.Services
{
    public class RestSearchService : IRestSearchService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;
        private readonly IMemoryCacheService _memoryCacheService;

        internal const string GetHotSearchAction = "AppGetHotSearch";
        internal const string GetFactFinderParamsAction = "AppGetFactFinderParams";

        public RestSearchService(IRestService restService, IApiUrlProvider apiUrlProvider, IMemoryCacheService memoryCacheService)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
            _memoryCacheService = memoryCacheService;
        }

        public async Task<List<string>> GetHotSearches()
        {
            // A null from the cache becomes an empty list, so callers can enumerate the result
            // without a null check.
            return await _memoryCacheService.Retrieve(MemoryCacheKey.HotSearches, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetHotSearchAction);
                var response = await _restService.Get<List<string>>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            }) ?? new List<string>();
        }

        /// <summary>
        /// Returns null when the search parameters cannot be loaded. Otherwise it hands formatting
        /// of the phase text to the parameters object.
        /// </summary>
        public async Task<string> FormatSearchUrl(string phase)
        {
            var searchParams = await GetFactFinderSearchParams();
            if (searchParams == null)
                return null;

            return searchParams.GetFormattedUrl(phase);
        }

        /// <summary>
        /// Private loader used by FormatSearchUrl: a GET without an access token, cached under the
        /// FactFinderParams key. It yields null on failure and has no empty fallback.
        /// </summary>
        private async Task<FactFinderSearchParams> GetFactFinderSearchParams()
        {
            return await _memoryCacheService.Retrieve(MemoryCacheKey.FactFinderParams, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetFactFinderParamsAction);
                var response = await _restService.Get<FactFinderSearchParams>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            });
        }
    }
}
