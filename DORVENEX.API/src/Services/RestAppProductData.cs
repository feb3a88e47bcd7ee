/*
 * Looks up one product's data through the API, either by product code or by product URL. Both
 * variants post to the same action and differ only in the form key they send.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;

namespace DORVENEX.API.Services
{
    public class RestAppProductData : IRestAppProductData
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        internal const string GetProductAction = "AppProductData";

        public RestAppProductData(IRestService restService, IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        /// <summary>
        /// Posts the code with the optional access token. ProductData is returned only when the
        /// request succeeded and the server status reports success; a missing Data or ServerStatus,
        /// or any failure, yields null.
        /// </summary>
        public async Task<ProductData> GetProductDataByCode(string code, string accessToken = null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "code", code}
            };

            var action = _apiUrlProvider.GetUrl(GetProductAction);
            var response = await _restService.Post<ProductDataApiModel>(action, data, true, accessToken);

            if (response.Success && response.Data?.ServerStatus?.IsSuccess == true)
                return response.Data.ProductData;

            return null;
        }

        /// <summary>
        /// Performs the same lookup keyed by 'url' instead of 'code', with identical success checks
        /// and null on failure.
        /// </summary>
        public async Task<ProductData> GetProductDataByUrl(string productUrl, string accessToken = null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "url", productUrl}
            };

            var action = _apiUrlProvider.GetUrl(GetProductAction);
            var response = await _restService.Post<ProductDataApiModel>(action, data, true, accessToken);

            if (response.Success && response.Data?.ServerStatus?.IsSuccess == true)
                return response.Data.ProductData;

            return null;
        }
    }
}
