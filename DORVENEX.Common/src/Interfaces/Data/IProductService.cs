/*
 * Looks up one product by its code, asynchronously.
 */
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface IProductService
    {
        Task<Product> GetProductByCode(string code);
    }
}
