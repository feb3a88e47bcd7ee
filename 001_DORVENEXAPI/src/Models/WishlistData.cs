using System.Diagnostics.Contracts;

namespace DORVENEX.API.Models {
    public class WishlistData:BaseApiModel {
        public Wishlist Wishlist { get; set; }
        public WishlistStatus WishlistStatus { get; set; }        
    }
}
