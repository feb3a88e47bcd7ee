/*
 * Extends the category page with search, barcode scanning and calculator entry points. The search
 * command passes the entered keyword to the search service. The scanner and calculator commands
 * open modal navigation targets, each gated by its own privilege. The injected search view model
 * is exposed unchanged for binding.
 */
using DORVENEX.Base.Enums;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Models;
using System.Windows.Input;
using DORVENEX.Common.Navigation;

namespace DORVENEX.Common.ViewModels.Tabs
{
	public class ProductsPageViewModel : BaseCategoryPageViewModel
	{
		public ProductsPageViewModel(INavigationService navigationService, ISearchService searchService, ICategoryService categoryService, IBackgroundImageService backgroundImageService, SearchViewModel searchViewModel) : base(navigationService, categoryService, backgroundImageService)
		{
			_searchService = searchService;
			_searchViewModel = searchViewModel;

			// The command parameter is the search keyword, forwarded as is.
			SearchCommand = CommandFactory.Instance.Create<string>(keyword => _searchService.Search(keyword));
			ScannerCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.BarcodeScanner), executeOnPrivilege: PrivilegeType.Scanner);
			CalculatorCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.CalculatorHome), executeOnPrivilege: PrivilegeType.Calculator);
			Title = Strings.Resources.CategoryPageTitle;
		}

		private readonly ISearchService _searchService;
		private readonly SearchViewModel _searchViewModel;

		public SearchViewModel SearchViewModel => _searchViewModel;

		public ICommand SearchCommand { get; private set; }

		public ICommand ScannerCommand { get; private set; }

		public ICommand CalculatorCommand { get; private set; }
	}
}
