/*
 * Reads and changes the user's basket through the API. GetBasket uses GET, and every change goes
 * through the private Post helper, which resolves the action URL, posts with the caller's access
 * token and returns the BasketApiModel as the IRestResult<BasketData> result. Single-item
 * overloads wrap their argument and delegate to the collection overloads, so each operation has
 * one request shape.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;

namespace DORVENEX.API.Services
{
    public class RestBasketService : IRestBasketService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        internal const string GetBasketAction = "AppGetBasket";
        internal const string AddToBasketAction = "AppBasketAddProducts";
        internal const string RemoveFromBasketAction = "AppBasketRemoveProducts";
        internal const string EditProductQuantityAction = "AppBasketChangeQuantity";
        internal const string ClearBasketAction = "AppBasketRemoveAllProducts";

        public RestBasketService(IRestService restService, IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        /// <summary>
        /// Returns null when the request itself fails. A response that does arrive is returned
        /// whole, including its status.
        /// </summary>
        public async Task<IRestResult<BasketData>> GetBasket(string accessToken)
        {
            var url = _apiUrlProvider.GetUrl(GetBasketAction);
            var response = await _restService.Get<BasketApiModel>(url, null, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }

        public Task<IRestResult<BasketData>> AddToBasket(string accessToken, string productId, int quantity)
        {
            // Wraps one product id and quantity in a one-entry map, so both overloads send the
            // same 'products' payload.
            var parameters = new Dictionary<string, int> { { productId, quantity}};
            return AddToBasket(accessToken, parameters);
        }

        public Task<IRestResult<BasketData>> AddToBasket(string accessToken, IDictionary<string, int> productQuantities)
        {
            var formData = new Dictionary<string, object>
            {
                { "products", productQuantities}
            };

            return Post(AddToBasketAction, accessToken, formData);
        }

        public Task<IRestResult<BasketData>> EditProductQuantity(string accessToken, long lineItemId, int newQuantity)
        {
            // Targets an existing basket line by its line-item id, not by its product id.
            var formData = new Dictionary<string, object>
            {
                { "lineItemId", lineItemId},
                { "quantity", newQuantity},
            };

            return Post(EditProductQuantityAction, accessToken, formData);
        }

        public Task<IRestResult<BasketData>> RemoveProduct(string accessToken, long lineItemId)
        {
            // Wraps the single id in a one-element array for the 'lineItems' payload.
            return RemoveProduct(accessToken, new[] {lineItemId});
        }

        public Task<IRestResult<BasketData>> RemoveProduct(string accessToken, IEnumerable<long> lineItemIds)
        {
            var formData = new Dictionary<string, object>
            {
                { "lineItems", lineItemIds},
            };

            return Post(RemoveFromBasketAction, accessToken, formData);
        }

        public Task<IRestResult<BasketData>> ClearBasket(string accessToken)
        {
            // Posts with null form data, so only the action and the access token are sent.
            return Post(ClearBasketAction, accessToken, null);
        }

        /// <summary>
        /// Shared by every mutating call. A successful response is returned as the result
        /// interface, and anything else becomes null.
        /// </summary>
        private async Task<IRestResult<BasketData>> Post(string action, string accessToken, Dictionary<string, object> data)
        {
            var url = _apiUrlProvider.GetUrl(action);
            var response = await _restService.Post<BasketApiModel>(url, data, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }
    }
}
