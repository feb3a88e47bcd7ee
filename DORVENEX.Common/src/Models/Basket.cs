/*
 * The app's basket: checkout link, total and products, with Products starting as an empty list.
 */
using System.Collections.Generic;

namespace DORVENEX.Common.Models
{
    public class Basket
    {
        public string CheckoutUrl { get; set; }

        public decimal Total { get; set; }

        public List<Product> Products { get; set; } = new List<Product>();
    }
}
