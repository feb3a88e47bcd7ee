/*
 * A Product with nothing added, and its API envelope with BaseApiModel's server and customer
 * statuses.
 */
using DORVENEX.API.Interfaces;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class ProductData : Product
    {
    }

    public class ProductDataApiModel : BaseApiModel
    {
        public ProductData ProductData { get; set; }
    }
}
