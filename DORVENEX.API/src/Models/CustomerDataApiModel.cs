/*
 * Customer profile data, with ids and account page links, and the API envelope that adds
 * BaseApiModel's server and customer statuses to it.
 */
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class CustomerData
    {
        public string UserName { get; set; }

        public string UserId { get; set; }

        public long CustomerId { get; set; }

        public string MyOrdersUrl { get; set; }

        public string ChangePasswordUrl { get; set; }

        public string MyAccountUrl { get; set; }
    }

    public class CustomerDataApiModel : BaseApiModel, IRestResult<CustomerData>
    {
        /// <summary>
        /// Uses the JSON key CustomerData while the C# property is named Data.
        /// </summary>
        [JsonProperty("CustomerData")]
        public CustomerData Data { get; set; }
    }
}
