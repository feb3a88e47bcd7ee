/*
 * Loads a map from text keys to string lists from the shop API through the in-memory cache under
 * the TextInfo key, and returns an empty map when nothing is available.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.API.Services
{
    public class RestTextService : IRestTextService
    {
        internal const string GetTextInfoAction = "AppGetTextInfo";

        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;
        private readonly IMemoryCacheService _memoryCacheService;

        public RestTextService(IRestService restService, IApiUrlProvider apiUrlProvider, IMemoryCacheService memoryCacheService)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
            _memoryCacheService = memoryCacheService;
        }

        public async Task<Dictionary<string, List<string>>> GetTextInfo()
        {
            var results = await _memoryCacheService.Retrieve(MemoryCacheKey.TextInfo, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetTextInfoAction); 
                // A null query map with addLocale true makes RestService add only the locale; no
                // access token is sent.
                var response = await _restService.Get<Dictionary<string, List<string>>>(url, null, true);

                // A failed call yields null rather than an exception, because RestService reports
                // errors through its handler.
                return response.Success
                        ? response.Data
                        : null;
            });

            // A null from the cache or the factory becomes a new empty dictionary.
            return results ?? new Dictionary<string, List<string>>();
        }
    }
}
