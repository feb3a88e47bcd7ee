/*
 * Converts products between three shapes: API models from the shop, the app's Product, and DAL
 * entities. The API and entity mappings build new Products and read extra fields only when the
 * object is a basket or wishlist subtype. The Map<T> extension writes a Product's shared fields
 * back onto an entity.
 */
using DORVENEX.API.Models;
using DORVENEX.DAL.Entities;
using Product = DORVENEX.Common.Models.Product;

namespace DORVENEX.Common.Models.Mappers
{
    public static class ProductMapper
    {
        /// <summary>
        /// Maps any product the shop sends; basket, wishlist and calculator lines bring their own
        /// fields. A missing product maps to null.
        /// </summary>
        public static Product Map(API.Models.Product apiProduct)
        {
            if (apiProduct == null)
            {
                return null;
            }

            // LineItemId comes only from a WishlistProduct; any other API product gets 0.
            var product = new Product
            {
                ProductId = apiProduct.ProductId,
                ArtNumber = apiProduct.ArtNumber,
                Name = apiProduct.Name,
                Unit = apiProduct.Unit,
                Icon = apiProduct.Icon,
                Quantity = apiProduct.Quantity,
                MinOrderQuantity = apiProduct.MinOrderQuantity,
                DetailsPageUrl = apiProduct.DetailsPageUrl,
                CanAddToBasket = apiProduct.CanAddToBasket,
                LineItemId = (apiProduct as WishlistProduct)?.LineItemId ?? 0
            };

            // Only basket lines carry prices; for any other product, Price and TotalPrice stay at
            // their defaults.
            if (apiProduct is BasketProduct basketProduct)
            {
                product.Price = basketProduct.BasePrice;
                product.TotalPrice = basketProduct.TotalPrice;
            }

            return product;
        }

        public static Product Map(ProductEntity entity)
        {
            // For a plain ProductEntity both prices come out as 0. LineItemId takes the basket
            // entity's value first, then the wishlist entity's, and otherwise 0.
            var basketProduct = entity as BasketProductEntity;
            return new Product
            {
                ProductId = entity.ProductId,
                ArtNumber = entity.ArtNumber,
                Name = entity.Name,
                Unit = entity.Unit,
                Icon = entity.Icon,
                Quantity = entity.Quantity,
                MinOrderQuantity = entity.MinOrderQuantity,
                DetailsPageUrl = entity.DetailsPageUrl,
                CanAddToBasket = entity.CanAddToBasket,
                Price = basketProduct?.BasePrice ?? 0,
                TotalPrice = basketProduct?.TotalPrice ?? 0,
                LineItemId = basketProduct?.LineItemId ?? (entity as WishlistProductEntity)?.LineItemId ?? 0
            };
        }

        /// <summary>
        /// Copies the product onto the entity, or onto a new one when it is null.
        /// </summary>
        public static T Map<T>(this Product product, T entity) where T : ProductEntity, new()
        {
            // Only the fields that every entity shares are written, so the prices and line item
            // ids of a reused entity keep whatever they held before.
            var result = entity ?? new T();
            result.ProductId = product.ProductId;
            result.ArtNumber = product.ArtNumber;
            result.Name = product.Name;
            result.Unit = product.Unit;
            result.Icon = product.Icon;
            result.Quantity = product.Quantity;
            result.MinOrderQuantity = product.MinOrderQuantity;
            result.DetailsPageUrl = product.DetailsPageUrl;
            result.CanAddToBasket = product.CanAddToBasket;
            return result;
        }
    }
}
