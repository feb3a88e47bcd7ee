/*
 * Basket operations for view models. The add, remove, clear, get and quantity calls hand the
 * resulting Basket to a callback instead of returning it. IsLoggedIn and LogIn let callers check
 * the login first. Get's callback is required, while the other operations take an optional one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface IBasketService
    {
        Task ShowDisclaimer();

        bool IsLoggedIn();

        Task LogIn();

        Task AddToBasket(IEnumerable<Product> products, Func<Basket, Task> callback = null);

        Task AddToBasket(Product product, Func<Basket, Task> callback = null);

        Task Remove(Product product, Func<Basket, Task> callback = null);

        Task Clear(Func<Basket, Task> callback = null);

        Task Get(Func<Basket, Task> callback, bool saveCheckoutUrl = false, bool forceSynchronizeToRemote = false);

        Task ChangeQuantity(Product product, int quantity, Func<Basket, Task> callback = null);

        int GetBasketQuantity();
    }
}
