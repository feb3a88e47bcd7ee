/*
 * Contract for fetching the category list and the category sort orders.
 */
using System.Threading.Tasks;
using DORVENEX.API.Models;
using System.Collections.Generic;

namespace DORVENEX.API.Interfaces {
    public interface IRestCategoryService {
        Task<List<Category>> GetCategories();
        Task<CategorySortOrders> GetSortOrders();
    }
}
