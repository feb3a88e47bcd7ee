/*
 * Fetches product data by code from the REST product source, passing null as the second argument,
 * and converts it with ProductMapper into the app's Product model.
 */
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Mappers;

namespace DORVENEX.Common.Services
{
    public class ProductService : IProductService
    {
        private readonly IRestAppProductData _restAppProductData;

        public ProductService(IRestAppProductData restAppProductData)
        {
            _restAppProductData = restAppProductData;
        }

        public async Task<Product> GetProductByCode(string code)
        {
            var productData = await _restAppProductData.GetProductDataByCode(code, null);
            return ProductMapper.Map(productData);
        }
    }
}
