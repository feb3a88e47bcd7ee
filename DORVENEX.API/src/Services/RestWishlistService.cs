/*
 * Wraps the shop's wishlist actions as async calls: each builds a fresh parameter map, resolves
 * the action URL through IApiUrlProvider and calls IRestService with the locale flag set and the
 * caller's token. Reads are GETs with query parameters; changes are POSTs with JSON bodies, mostly
 * through the private Post helper. Each returns null when the HTTP call fails or is never sent,
 * and otherwise the deserialized model as is, without looking at any status it carries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;

namespace DORVENEX.API.Services
{
    public class RestWishlistService : IRestWishlistService
    {
        /// <summary>
        /// Action names for IApiUrlProvider.GetUrl, which puts each after ViewAction= in the shop
        /// URL.
        /// </summary>
        internal const string GetWishlistsAction = "AppGetWishlists";
        internal const string GetWishlistAction = "AppGetWishlist";
        internal const string AddToWishlistAction = "AppWishlistAddProducts";
        internal const string EditQuantityWishlistAction = "AppWishlistChangeQuantity";
        internal const string RemoveFromWishlistAction = "AppWishlistRemoveProducts";
        internal const string RemoveAllFromWishlistAction = "AppWishlistRemoveAllProducts";
        internal const string CreateWishlistAction = "AppWishlistCreate";
        internal const string AppWishlistUpdateAction = "AppWishlistUpdate";
        internal const string AppWishlistDeleteAction = "AppWishlistDelete";
        internal const string AppWishlistResetQuantityAction = "AppWishlistResetQuantity";

        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        public RestWishlistService(IRestService restService, IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        public async Task<IRestResult<WishlistsData>> GetWishlists(string accessToken)
        {
            var url = _apiUrlProvider.GetUrl(GetWishlistsAction);
            // RestService appends locale and accessToken as query parameters; any 2xx status
            // returns the model, anything else null.
            var response = await _restService.Get<WishlistsDataApiModel>(url, null, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }

        public async Task<IRestResult<WishlistData>> GetWishlist(string accessToken, long wishlistId)
        {
            var url = _apiUrlProvider.GetUrl(GetWishlistAction);
            // RestService adds locale and accessToken into this same map before it becomes the
            // query string.
            var details = new Dictionary<string, string>
            {
                {"wishlistId", wishlistId.ToString()}
            };
            var response = await _restService.Get<WishlistDataApiModel>(url, details, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }

        public Task<IRestResult<WishlistData>> AddToWishlist(string accessToken, long wishlistId, string productId, int quantity)
        {
            // Wraps the pair in a one-entry map, so productId "123" with quantity 2 sends products
            // as {"123":2}.
            var details = new Dictionary<string, int> {{productId, quantity}};
            return AddToWishlist(accessToken, wishlistId, details);
        }

        public Task<IRestResult<WishlistData>> AddToWishlist(string accessToken, long wishlistId, IDictionary<string, int> productQuantities)
        {
            // Built fresh per call because RestService.Post adds locale and accessToken into this
            // map with Add, which throws on a key already present; e.g. wishlistId 5 gives a body
            // with wishlistId, products, locale and accessToken.
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId},
                {"products", productQuantities}
            };

            return Post(RestWishlistService.AddToWishlistAction, accessToken, content);
        }

        /// <summary>
        /// Addresses the entry by lineItemId, not product id; the quantity is sent unchecked, so
        /// zero or negatives reach the server as given.
        /// </summary>
        public Task<IRestResult<WishlistData>> UpdateQuantity(string accessToken, long wishlistId, long lineItemId, int quantity)
        {
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId},
                {"lineItemId", lineItemId},
                {"quantity", quantity}
            };

            return Post(RestWishlistService.EditQuantityWishlistAction, accessToken, content);
        }

        public Task<IRestResult<WishlistData>> RemoveFromWishlist(string accessToken, long wishlistId, long lineItemId)
        {
            // Wraps one id in an array so both overloads send the same shape, e.g. lineItems [42].
            return RemoveFromWishlist(accessToken, wishlistId, new []{ lineItemId });
        }

        public Task<IRestResult<WishlistData>> RemoveFromWishlist(string accessToken, long wishlistId, IEnumerable<long> lineItemIds)
        {
            // The sequence becomes a JSON array only when the body is serialized, after the
            // connectivity check, so a lazy sequence is enumerated then.
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId},
                {"lineItems", lineItemIds}
            };

            return Post(RestWishlistService.RemoveFromWishlistAction, accessToken, content);
        }

        public Task<IRestResult<WishlistData>> RemoveAllFromWishlist(string accessToken, long wishlistId)
        {
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId}
            };
            return Post(RestWishlistService.RemoveAllFromWishlistAction, accessToken, content);
        }

        public Task<IRestResult<WishlistData>> CreateWishlist(string accessToken, string name)
        {
            var content = new Dictionary<string, object>
            {
                {"name", name}
            };
            return Post(RestWishlistService.CreateWishlistAction, accessToken, content);
        }

        /// <summary>
        /// A null name is serialized as JSON null rather than left out.
        /// </summary>
        public Task<IRestResult<WishlistData>> UpdateWishlist(string accessToken, long wishlistId, string name)
        {
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId},
                {"name", name}
            };
            return Post(RestWishlistService.AppWishlistUpdateAction, accessToken, content);
        }

        public Task<IRestResult<WishlistData>> ResetQuantity(string accessToken, long wishlistId)
        {
            var content = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId}
            };
            return Post(RestWishlistService.AppWishlistResetQuantityAction, accessToken, content);
        }

        /// <summary>
        /// Posts straight to IRestService because the answer is the wishlists collection model, not
        /// the single-wishlist model that Post returns.
        /// </summary>
        public async Task<IRestResult<WishlistsData>> DeleteWishlist(string accessToken, long wishlistId)
        {
            var data = new Dictionary<string, object>
            {
                {"wishlistId", wishlistId}
            };
            var url = _apiUrlProvider.GetUrl(RestWishlistService.AppWishlistDeleteAction);
            var response = await _restService.Post<WishlistsDataApiModel>(url, data, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }

        /// <summary>
        /// Shared POST path: always asks for the locale, passes the token and maps a failed
        /// transport result to null.
        /// </summary>
        private async Task<IRestResult<WishlistData>> Post(string action, string accessToken, IDictionary<string, object> data)
        {
            var url = _apiUrlProvider.GetUrl(action);
            var response = await _restService.Post<WishlistDataApiModel>(url, data, true, accessToken);
            if (response.Success)
                return response.Data;

            return null;
        }
    }
}
