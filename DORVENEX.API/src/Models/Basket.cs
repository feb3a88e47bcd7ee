/*
 * Models for the shop's basket response. BasketApiModel is what gets deserialized: the raw basket
 * fields sit in DorvenexBasketData next to the status objects, and its Data property folds them
 * into one flat BasketData for code that reads through IRestResult<BasketData>.
 */
using System.Collections.Generic;
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class DorvenexBasketData
    {
        public string CheckoutUrl { get; set; }

        public decimal TotalPrice { get; set; }

        public List<BasketProduct> Products { get; set; }
    }

    public class BasketData : BaseApiModel
    {
        public string CheckoutUrl { get; set; }

        public decimal TotalPrice { get; set; }

        public List<BasketProduct> Products { get; set; }

        public BasketStatus BasketStatus { get; set; }
    }

    public class BasketApiModel : BaseApiModel, IRestResult<BasketData>
    {
        public DorvenexBasketData BasketData { get; set; }

        public BasketStatus BasketStatus { get; set; }

        /// <summary>
        /// Built anew on each read and kept out of JSON. Each status goes through Clone, and a
        /// missing BasketData gives a null CheckoutUrl, an empty product list and a total of 0.
        /// </summary>
        [JsonIgnore]
        public BasketData Data => new BasketData
        {
            BasketStatus = BasketStatus?.Clone() as BasketStatus,
            CustomerStatus = CustomerStatus?.Clone() as CustomerStatus,
            ServerStatus = ServerStatus?.Clone() as ServerStatus,
            CheckoutUrl = BasketData?.CheckoutUrl,
            Products = BasketData?.Products ?? new List<BasketProduct>(),
            TotalPrice = BasketData?.TotalPrice ?? 0
        };
    }
}
