/*
 * Loads the category tree and the category sort orders. Each goes through the memory cache under
 * its own key, with a GET-based loader that sends no access token.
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
    public class RestCategoryService : IRestCategoryService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;
        private readonly IMemoryCacheService _memoryCacheService;

        internal const string GetCategoriesAction = "AppGetCategories";
        internal const string GetCategorySortOrdersAction = "AppGetCategorySortOrders";

        public RestCategoryService(IRestService restService, IApiUrlProvider apiUrlProvider, IMemoryCacheService memoryCacheService)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
            _memoryCacheService = memoryCacheService;
        }

        public async Task<List<Category>> GetCategories()
        {
            // The loader returns null on failure. The null-coalesce means callers always get a
            // list, empty when nothing is available, so they can enumerate it without a null
            // check.
            return await _memoryCacheService.Retrieve(MemoryCacheKey.Categories, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetCategoriesAction);
                var response = await _restService.Get<List<Category>>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            }) ?? new List<Category>();
        }

        /// <summary>
        /// Unlike GetCategories, this has no fallback, so a null from the cache reaches the caller
        /// unchanged.
        /// </summary>
        public async Task<CategorySortOrders> GetSortOrders()
        {
            return await _memoryCacheService.Retrieve(MemoryCacheKey.CategorySortOrders, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetCategorySortOrdersAction);
                var response = await _restService.Get<CategorySortOrders>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            });
        }
    }
}
