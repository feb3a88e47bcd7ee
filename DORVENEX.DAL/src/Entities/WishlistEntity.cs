/*
 * SQLite row describing one wishlist of a user, with its WishlistId, name and product count.
 */
namespace DORVENEX.DAL.Entities
{
    public class WishlistEntity : BaseEntity
    {
        public long UserId { get; set; }
        public long WishlistId { get; set; }
        public string Name { get; set; }        
        public int NumberOfProducts { get; set; }
    }
}
