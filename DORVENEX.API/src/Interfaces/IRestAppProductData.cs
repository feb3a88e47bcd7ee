/*
 * Contract for fetching product data by product code or by product URL, each optionally with an
 * access token.
 */
using System.Threading.Tasks;
using DORVENEX.API.Models;

namespace DORVENEX.API.Interfaces {
    public interface IRestAppProductData {
        Task<ProductData> GetProductDataByCode(string code, string accessToken = null);
        Task<ProductData> GetProductDataByUrl(string productUrl, string accessToken = null);
    }
}
