using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;

namespace DORVENEX.Common.ViewModels
{
    /// <summary>
    /// Lists the sub-categories of the category it is opened with.
    /// </summary>
    public class CategoryPageViewModel : BaseCategoryPageViewModel
    {
        public CategoryPageViewModel(INavigationService navigationService, ICategoryService categoryService, IBackgroundImageService backgroundImageService)
            : base(navigationService, categoryService, backgroundImageService)
        {
        }
    }
}
