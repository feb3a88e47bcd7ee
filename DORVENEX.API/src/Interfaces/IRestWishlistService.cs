/*
 * Contract for wishlist operations, each authenticated by an access token and returning an
 * IRestResult that pairs data with server status. Calls that act on one wishlist return that
 * wishlist as WishlistData. Listing and deleting return the collection as WishlistsData.
 */
using DORVENEX.API.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces {
    public interface IRestWishlistService {

        Task<IRestResult<WishlistsData>> GetWishlists(string accessToken);
        Task<IRestResult<WishlistData>> GetWishlist(string accessToken, long wishlistId);
        /// <summary>
        /// Products are added by string product id, either one at a time or as a map from product
        /// id to quantity.
        /// </summary>
        Task<IRestResult<WishlistData>> AddToWishlist(string accessToken, long wishlistId, string productId, int quantity);
        Task<IRestResult<WishlistData>> AddToWishlist(string accessToken, long wishlistId, IDictionary<string, int> productQuantities);
        /// <summary>
        /// Quantity updates and removals address wishlist lines by numeric line item id.
        /// </summary>
        Task<IRestResult<WishlistData>> UpdateQuantity(string accessToken, long wishlistId, long lineItemId, int quantity);
        Task<IRestResult<WishlistData>> RemoveFromWishlist(string accessToken, long wishlistId, long lineItemId);
        Task<IRestResult<WishlistData>> RemoveFromWishlist(string accessToken, long wishlistId, IEnumerable<long> lineItemIds);
        Task<IRestResult<WishlistData>> RemoveAllFromWishlist(string accessToken, long wishlistId);
        Task<IRestResult<WishlistData>> CreateWishlist(string accessToken, string name);
        Task<IRestResult<WishlistData>> UpdateWishlist(string accessToken, long wishlistId, string name);
        Task<IRestResult<WishlistData>> ResetQuantity(string accessToken, long wishlistId);
        /// <summary>
        /// Returns WishlistsData, the collection type, rather than the single wishlist that was
        /// deleted.
        /// </summary>
        Task<IRestResult<WishlistsData>> DeleteWishlist(string accessToken, long wishlistId);
    }
}
