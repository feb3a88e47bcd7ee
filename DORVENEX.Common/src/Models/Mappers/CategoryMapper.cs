/*
 * Maps API categories and sort orders to the app's models, which keep only the fields the app
 * uses.
 */
using System.Linq;

namespace DORVENEX.Common.Models.Mappers
{
    public static class CategoryMapper
    {
        public static Category Map(API.Models.Category category)
        {
            // IsLeaf is true when SubCategories is null or empty; a category with an empty child
            // list counts as a leaf.
            return new Category
            {
                ObjectId = category.ObjectId,
                Title = category.Name,
                Url = category.SfUrl,
                IsLeaf = category.SubCategories == null || !category.SubCategories.Any()
            };
        }
    }

    public static class CategorySortOrdersMapper
    {
        public static CategorySortOrders Map(API.Models.CategorySortOrders sortOrders)
        {
            // Each QueryParameters dictionary is assigned by reference, so it is the same object
            // the API model holds.
            return new CategorySortOrders
            {
                Label = sortOrders.Label,
                SortOrderIndex = sortOrders.DefaultSortOrderIndex,
                SortOrders = sortOrders.SortOrders.Select(s => new CategorySortOrder { Label = s.Label, QueryParameters = s.QueryParameters }).ToList()
            };
        }
    }
}
