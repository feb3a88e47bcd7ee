/*
 * Product row inside a basket that adds the basket link, the base and total prices, and a line
 * item Id.
 */
namespace DORVENEX.DAL.Entities
{
    public class BasketProductEntity : ProductEntity
    {
        public long BasketId { get; set; }
        
        public decimal BasePrice { get; set; }
        public decimal TotalPrice { get; set; }

        public long LineItemId { get; set; }
    }
}
