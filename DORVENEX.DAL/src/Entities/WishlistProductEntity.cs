/*
 * Product row stored against a user's wishlist, with a WishlistId and a line item Id.
 */
namespace DORVENEX.DAL.Entities
{
    public class WishlistProductEntity : ProductEntity
    {
        public long UserId { get; set; }
        public long WishlistId { get; set; }
        public long LineItemId { get; set; }
    }
}
