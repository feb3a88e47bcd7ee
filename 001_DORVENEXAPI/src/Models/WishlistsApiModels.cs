using System.Collections.Generic;
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class WishlistsData : BaseApiModel
    {
        public WishlistStatus WishlistStatus { get; set; }

        [JsonProperty("WishlistsData")]
        public List<Wishlist> Wishlists { get; set; }
    }

    public class WishlistsDataApiModel : WishlistsData, IRestResult<WishlistsData>
    {
        [JsonIgnore]
        public WishlistsData Data => this;
    }
}
