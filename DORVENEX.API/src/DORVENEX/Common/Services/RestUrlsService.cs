/*
 * Fetches the static-page URL set from the API through the shared memory cache, so every call to
 * Get reads one cached DorvenexUrls value.
 */
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.Common.Services
{
    public class RestUrlsService : IRestUrlsService
    {
        private const string GetStaticPagesUrlsAction = "AppGetUrlStaticPages";
        
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;
        private readonly IMemoryCacheService _memoryCacheService;

        public RestUrlsService(IRestService restService, IApiUrlProvider apiUrlProvider, IMemoryCacheService memoryCacheService)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
            _memoryCacheService = memoryCacheService;
        }

        public async Task<DorvenexUrls> Get()
        {
            // Hands the cache a loader for the DorvenexUrls key. The loader posts with no form
            // data and no access token, and it yields null when the request does not succeed.
            return await _memoryCacheService.Retrieve(MemoryCacheKey.DorvenexUrls, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetStaticPagesUrlsAction);
                var response = await _restService.Post<DorvenexUrls>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            });
        }
    }
}
