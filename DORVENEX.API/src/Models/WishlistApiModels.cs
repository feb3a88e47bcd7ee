/*
 * Wishlist models: a named list of products, a product entry that carries its own success and
 * error status, and a basket entry that adds prices.
 */
using System.Collections.Generic;
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class Wishlist
    {
        public Wishlist()
        {
            // A new Wishlist, or one read from JSON without Products, gets an empty list rather
            // than null; CountOfProducts is not kept in step with it here.
            Products = new List<WishlistProduct>();
        }

        public string Name { get; set; }

        public string ChangeDate { get; set; }

        public long WishlistId { get; set; }

        public int CountOfProducts { get; set; }

        public List<WishlistProduct> Products { get; set; }
    }

    public class WishlistProduct : Product, IBaseStatus
    {
        public long LineItemId { get; set; }

        public bool IsSuccess { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class BasketProduct : WishlistProduct
    {
        public decimal TotalPrice { get; set; }

        public decimal BasePrice { get; set; }
    }
}
