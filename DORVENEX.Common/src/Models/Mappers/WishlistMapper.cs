/*
 * Copies a wishlist between its database entity and its app model, field by field, in both
 * directions.
 */
using DORVENEX.DAL.Entities;

namespace DORVENEX.Common.Models.Mappers
{
    public class WishlistMapper
    {
        public Wishlist Map(WishlistEntity entity)
        {
            // Products is not copied, so a model made from an entity keeps the empty list its
            // initializer gives.
            return new Wishlist
            {
                Id = entity.Id,
                WishlistId = entity.WishlistId,
                UserId = entity.UserId,
                Name = entity.Name,
                NumberOfProducts = entity.NumberOfProducts
            };
        }

        public WishlistEntity Map(Wishlist wishlist)
        {
            return new WishlistEntity
            {
                Id = wishlist.Id,
                WishlistId = wishlist.WishlistId,
                UserId = wishlist.UserId,
                Name = wishlist.Name,
                NumberOfProducts = wishlist.NumberOfProducts
            };
        }
    }
}
