/*
 * Single-wishlist payload plus its status; the wishlist serializes under the JSON name
 * WishlistData.
 */
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class WishlistData : BaseApiModel
    {
        public WishlistStatus WishlistStatus { get; set; }

        [JsonProperty("WishlistData")]
        public Wishlist Wishlist { get; set; }
    }
}
