/*
 * A product whose Quantity and IsQuantityChanging raise change notifications through
 * ObservableObject, so bound views follow them; every other property is a plain auto-property that
 * notifies no one.
 */
namespace DORVENEX.Common.Models
{
    public class Product : ObservableObject
    {
        public string ProductId { get; set; }

        public string ArtNumber { get; set; }

        public string Name { get; set; }

        public string Unit { get; set; }

        public string Icon { get; set; }

        public int MinOrderQuantity { get; set; }

        public string DetailsPageUrl { get; set; }

        public bool CanAddToBasket { get; set; }

        public long LineItemId { get; set; }

        public decimal Price { get; set; }

        public decimal TotalPrice { get; set; }

        private int _quantity;
        public int Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        private bool _isQuantityChanging;
        public bool IsQuantityChanging
        {
            get { return _isQuantityChanging; }
            set { SetProperty(ref _isQuantityChanging, value); }
        }

        public Product Clone()
        {
            // The copy is shallow and takes every field, including the PropertyChanged handler
            // list, so listeners of the original also hear the copy's changes.
            return (Product)MemberwiseClone();
        }
    }
}
