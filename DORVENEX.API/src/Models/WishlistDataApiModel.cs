/*
 * Deserialized single-wishlist response whose Data getter builds a new WishlistData each time it
 * is read.
 */
using Newtonsoft.Json;
using DORVENEX.API.Interfaces;

namespace DORVENEX.API.Models
{
    public class WishlistDataApiModel  : BaseApiModel, IRestResult<WishlistData>
    {
        public Wishlist WishlistData { get; set; }
        public WishlistStatus WishlistStatus { get; set; }

        /// <summary>
        /// Excluded from JSON so the derived copy is not serialized. Status objects are cloned, and
        /// null ones stay null through ?., but the Wishlist instance is shared with this model.
        /// </summary>
        [JsonIgnore]
        public WishlistData Data
        {
            get
            {
                return new WishlistData
                {
                    WishlistStatus = WishlistStatus?.Clone() as WishlistStatus,
                    CustomerStatus = CustomerStatus?.Clone() as CustomerStatus,
                    ServerStatus = ServerStatus?.Clone() as ServerStatus,
                    Wishlist  = WishlistData
                };
            }
        }
    }
}
