/*
 * Deserialized multi-wishlist response and the WishlistsData it converts to. Each read of Data
 * creates a new WishlistsData, holding clones of the three status objects and a new list filled
 * with this response's wishlists.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DORVENEX.API.Interfaces;

namespace DORVENEX.API.Models
{
    public class WishlistsDataApiModel:BaseApiModel, IRestResult<WishlistsData>
    {
        [JsonProperty("WishlistsData")]
        public List<Wishlist> Wishlists { get; set; }
        public WishlistStatus WishlistStatus { get; set; }
        
         [JsonIgnore]
        public WishlistsData Data
        {
            get
            {
                var wishlistsData = new WishlistsData
                {
                    WishlistStatus = WishlistStatus?.Clone() as WishlistStatus,
                    CustomerStatus = CustomerStatus?.Clone() as CustomerStatus,
                    ServerStatus = ServerStatus?.Clone() as ServerStatus,
                };
                // The WishlistsData constructor already created an empty list, so a missing JSON
                // array yields an empty list rather than null.
                if (Wishlists  != null)
                {
                    // This copies references into the new list, so later additions or removals on
                    // either list do not affect the other, but the Wishlist objects themselves are
                    // shared.
                    wishlistsData.Wishlists.AddRange(Wishlists);
                }
                return wishlistsData;
            }
        }
    }


    public class WishlistsData :BaseApiModel
    {
        /// <summary>
        /// Starting with an empty list lets the Data getter above call AddRange without a null
        /// check.
        /// </summary>
        public WishlistsData()
        {
            Wishlists = new List<Wishlist>();
        }
        public List<Wishlist> Wishlists { get; set; }
        public WishlistStatus WishlistStatus { get; set; }
    }
    
}
