/*
 * Answers category questions from the category tree that the REST service returns, fetching it
 * anew on every call. Lookups by ObjectId go through each top-level category's GetChildCategories,
 * and the first match is mapped. GetProductListUrl rewrites a URL's query string so that it
 * carries only the selected sort order's parameters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Models;
using DORVENEX.Common.Models.Mappers;
using DORVENEX.API.Extensions;
using DORVENEX.API.Helpers;
using DORVENEX.API.Interfaces;

namespace DORVENEX.Common.Services
{
   public class CategoryService : ICategoryService
   {
      private readonly IRestCategoryService _restCategoryService;

      public CategoryService(IRestCategoryService restCategoryService)
      {
         _restCategoryService = restCategoryService;
      }

      public async Task<Category> GetCategoryByObjectId(int objectId)
      {
         var apiCategories = await GetApiCategories();
         foreach (var apiCategory in apiCategories)
         {
            var category = apiCategory.GetChildCategories().FirstOrDefault(c => c.ObjectId == objectId);
            if (category != null)
               return CategoryMapper.Map(category);
         }
         // Returns null when no top-level category yields a child with this ObjectId.
         return null;
      }

      public async Task<IList<Category>> GetCategories(Category parent)
      {
         var apiCategories = await GetApiCategories();
         // A null parent returns the top-level categories. A parent that is not found also falls
         // back to the top-level list, not to an empty one.
         if (parent != null)
         {
            foreach (var apiCategory in apiCategories)
            {
               var category = apiCategory.GetChildCategories().FirstOrDefault(c => c.ObjectId == parent.ObjectId);
               if (category != null)
               {
                  apiCategories = category.SubCategories;
                  break;
               }
            }
         }
         return apiCategories.Select(CategoryMapper.Map).ToList();
      }

      public async Task<CategorySortOrders> GetSortOrders()
      {
         var apiSortOrders = await _restCategoryService.GetSortOrders();
         return apiSortOrders == null ? null : CategorySortOrdersMapper.Map(apiSortOrders);
      }

      /// <summary>
      /// Example: a URL with page=2&amp;sort=name, where the sort orders use the keys sort and dir
      /// and the selected order is sort=price. The result keeps page=2, drops sort=name, and adds
      /// sort=price. SortOrderIndex must be a valid index into SortOrders.
      /// </summary>
      public string GetProductListUrl(string url, CategorySortOrders sortOrders)
      {
         var urlAndPath = QueryStringHelper.GetUrlAndPath(url);
         var queryParameters = QueryStringHelper.ParseQueryString(url);
         var allQueryParameters = sortOrders.SortOrders.SelectMany(m => m.QueryParameters.Keys).Distinct().ToList();
         // Remove all the query parameters related to the sort orders
         foreach (var parameter in allQueryParameters)
         {
            if (queryParameters.ContainsKey(parameter))
               queryParameters.Remove(parameter);
         }

         // Add query parameters for the selected sort order
         foreach (var parameter in sortOrders.SortOrders[sortOrders.SortOrderIndex].QueryParameters)
         {
            queryParameters[parameter.Key] = parameter.Value;
         }
         return string.Format("{0}?{1}", urlAndPath, QueryStringHelper.ToQueryString(queryParameters));
      }

      private async Task<List<API.Models.Category>> GetApiCategories()
      {
         return await _restCategoryService.GetCategories();
      }
   }
}
