/*
 * Wishlist operations for view models. A user can hold several wishlists. Each call hands its
 * result to a callback, either the one wishlist it touched or the whole list, instead of returning
 * it. WishListsChanged lets listeners react when the set of wishlists changes. IsLoggedIn and
 * LogIn let callers check the login first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface IWishListService
    {
        event EventHandler WishListsChanged;

        bool IsLoggedIn();

        Task LogIn();

        Task GetWishLists(Func<IList<Wishlist>, Task> callback, Product product = null);

        Task GetWishlist(long wishlistId, Func<Wishlist, Task> callback);

        Task AddToWishList(Product product, Func<Wishlist, Task> callback = null);

        Task AddToWishList(IEnumerable<Product> products, Func<Wishlist, Task> callback = null);

        Task RemoveFromWishList(Wishlist wishlist, Product product, Func<Wishlist, Task> callback);

        Task Clear(Wishlist wishlist, Func<Wishlist, Task> callback);

        /// <summary>
        /// showToast defaults to true and controls whether a toast is shown when the wishlist is
        /// created.
        /// </summary>
        Task CreateWishList(Func<Wishlist, Task> callback, bool showToast = true);

        Task RemoveWishList(Wishlist wishlist, Func<IList<Wishlist>, Task> callback);

        Task RenameWishList(Wishlist wishlist, Func<Wishlist, Task> callback);

        Task ChangeQuantity(Wishlist wishlist, Product product, int quantity, Func<Wishlist, Task> callback);
    }
}
