/*
 * Backs pages that list the child categories of a category. Initialization stores the passed
 * category as parent and takes its title; on each appearance the children are fetched through the
 * category service inside a busy action unless a non-empty list is cached, and Reload drops that
 * cache first. Selecting a category opens a product list for leaf categories or another category
 * page otherwise.
 */
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels
{
	public abstract class BaseCategoryPageViewModel : BaseViewModelWithBackgroundImage<Category>
	{
		protected readonly ICategoryService CategoryService;

		private IList<Category> _categoryList;

		public IList<Category> CategoryList
		{
			get { return _categoryList; }
			set { SetProperty(ref _categoryList, value); }
		}

		private Category _parentCategory;

		public Category ParentCategory
		{
			get { return _parentCategory; }
			set { SetProperty(ref _parentCategory, value); }
		}

		public ICommand GoToCategoryCommand { get; private set; }

		protected BaseCategoryPageViewModel(INavigationService navigationService, ICategoryService categoryService, IBackgroundImageService backgroundImageService)
			: base(navigationService, backgroundImageService)
		{
			CategoryService = categoryService;
			GoToCategoryCommand = CommandFactory.Instance.Create<Category>(category => GoToCategory(category));
		}

		public override async Task Reload()
		{
			// Clearing the backing field rather than the property drops the cache without raising
			// a change notification, so InitCategories always refetches.
			_categoryList = null;
			await InitCategories();
		}

		protected override void OnInitialize(Category parameter)
		{
			base.OnInitialize(parameter);
			ParentCategory = parameter;
			if (ParentCategory != null)
				Title = ParentCategory.Title;
		}
		
		protected async override void DoOnAppearing()
		{
			base.DoOnAppearing();
			await InitCategories();
		}

		protected async Task InitCategories()
		{
			// An empty list counts as not loaded, so an empty result is fetched again on every
			// appearance.
			if (_categoryList == null || !_categoryList.Any())
			{
				await BusyAction(async () => { CategoryList = await CategoryService.GetCategories(ParentCategory); });
			}
		}

		private async Task GoToCategory(Category category)
		{
			if (category.IsLeaf)
			{
				await NavigationService.NavigateTo(NavigationTarget.ProductList, category);
			}
			else
			{
				await NavigationService.NavigateTo(NavigationTarget.Category, category);
			}
		}
	}
}
