/*
 * Contract for basket operations, each authenticated by an access token and returning the basket
 * in an IRestResult together with server status.
 */
using DORVENEX.API.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces {
    public interface IRestBasketService {

        Task<IRestResult<BasketData>> GetBasket(string accessToken);

        /// <summary>
        /// Products are added by string product id, one at a time or as a map from product id to
        /// quantity.
        /// </summary>
        Task<IRestResult<BasketData>> AddToBasket(string accessToken, string productId, int quantity);
        Task<IRestResult<BasketData>> AddToBasket(string accessToken, IDictionary<string, int> productQuantities);

        /// <summary>
        /// Removal and quantity edits address basket lines by numeric line item id, not by product
        /// id.
        /// </summary>
        Task<IRestResult<BasketData>> RemoveProduct(string accessToken, long lineItemId);
        Task<IRestResult<BasketData>> RemoveProduct(string accessToken, IEnumerable<long> lineItemIds);

        Task<IRestResult<BasketData>> EditProductQuantity(string accessToken, long lineItemId, int newQuantity);

        Task<IRestResult<BasketData>> ClearBasket(string accessToken);
    }
}
