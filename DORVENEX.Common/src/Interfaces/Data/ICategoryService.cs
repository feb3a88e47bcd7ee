/*
 * Looks up categories by id or by parent and loads the shop's sort orders. GetProductListUrl
 * builds a product list URL that applies a chosen sort order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface ICategoryService
    {
        Task<Category> GetCategoryByObjectId(int objectId);

        Task<IList<Category>> GetCategories(Category parent);

        Task<CategorySortOrders> GetSortOrders();

        string GetProductListUrl(string url, CategorySortOrders sortOrders);
    }
}
