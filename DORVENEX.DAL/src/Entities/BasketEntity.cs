/*
 * SQLite row for a user's basket, holding its total price, product count and checkout URL.
 */
namespace DORVENEX.DAL.Entities
{
    public class BasketEntity : BaseEntity
    {
        public long UserId { get; set; }
        public decimal TotalPrice { get; set; }
        public int NumberOfProducts { get; set; }
        public string CheckoutUrl { get; set; }
    }
}
