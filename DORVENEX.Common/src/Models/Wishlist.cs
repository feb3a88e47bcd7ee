/*
 * The app's form of a wishlist with its products, and the parameter a wishlist picker takes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.Common.Models
{
    public class Wishlist
    {
        /// <summary>
        /// The local database row; WishlistId is the shop's id.
        /// </summary>
        public long Id { get; set; }

        public long WishlistId { get; set; }

        public long UserId { get; set; }

        public string Name { get; set; }

        public int NumberOfProducts { get; set; }

        /// <summary>
        /// Starts as an empty list, so it is never null unless a caller sets it so.
        /// </summary>
        public List<Product> Products { get; set; } = new List<Product>();
    }

    public class WishlistSelectParam
    {
        public bool AddMode { get; set; }

        /// <summary>
        /// Asynchronous, so a caller gets a task to await.
        /// </summary>
        public Func<Wishlist, Task> OnSelect { get; set; }
    }
}
