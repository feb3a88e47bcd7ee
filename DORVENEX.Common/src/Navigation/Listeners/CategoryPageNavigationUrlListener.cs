using System.Threading.Tasks;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces.Data;

namespace DORVENEX.Common.Navigation.Listeners
{
    /// <summary>
    /// Opens the category whose object id the URL names, in the products tab.
    /// </summary>
    public class CategoryPageNavigationUrlListener : BaseNavigationUrlListener
    {
        private readonly ICategoryService _categoryService;

        public CategoryPageNavigationUrlListener(ICategoryService categoryService)
        {
            _categoryService = categoryService;
        }

        public override NavigationTarget Target => NavigationTarget.Category;

        public override TabType Tab => TabType.Products;

        public override object CreateParameter(string url)
        {
            var objectId = (int)GetUrlParamId(url, 1);
            return Task.Run(async () => await _categoryService.GetCategoryByObjectId(objectId)).Result;
        }
    }

    /// <summary>
    /// Opens the product list of the category whose object id the URL names.
    /// </summary>
    public class ProductsPageNavigationUrlListener : CategoryPageNavigationUrlListener
    {
        public ProductsPageNavigationUrlListener(ICategoryService categoryService) : base(categoryService)
        {
        }

        public override NavigationTarget Target => NavigationTarget.ProductList;
    }
}
