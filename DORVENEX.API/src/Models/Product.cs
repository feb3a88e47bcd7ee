/*
 * Shared product fields extended by CalculatorProduct, ProductData and WishlistProduct: ids, name,
 * unit details, quantities, icon, details link and three availability flags.
 */
using DORVENEX.API.Interfaces;

namespace DORVENEX.API.Models
{
    public class Product
    {
        public string ProductId { get; set; }

        public string Name { get; set; }

        public string ArtNumber { get; set; }

        public string ItemsInUnit { get; set; }

        public string Unit { get; set; }

        /// <summary>
        /// Nothing here checks Quantity against MinOrderQuantity or rejects negative values.
        /// </summary>
        public int Quantity { get; set; }

        public int MinOrderQuantity { get; set; }

        public string Icon { get; set; }

        public string DetailsPageUrl { get; set; }

        public bool IsVisible { get; set; }

        public bool IsAvailable { get; set; }

        public bool CanAddToBasket { get; set; }
    }
}
