/*
 * Shows a category's product list in a web view and opens product links as native detail pages. On
 * each appearing, BusyAction fetches the sort orders if they are missing and builds the list URL
 * from the category URL and those sort orders.
 */
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public class ProductlistPageViewModel : BaseWebViewViewModel<Category>
    {
        private readonly ICategoryService _categoryService;
        private Category _category;

        public ProductlistPageViewModel(INavigationService navigationService, IDialogService dialogService, ICategoryService categoryService) : 
            base(navigationService, dialogService)
        {
            _categoryService = categoryService;

            // Passes the same SortOrders object as the modal's parameter. It is fetched only while
            // null, so later appearings reuse it when rebuilding Url.
            GoToSortOrdersCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.SortOrders, SortOrders));
        }

        public ICommand GoToSortOrdersCommand { get; private set; }

        public Category Category
        {
            get { return _category; }
            set { SetProperty(ref _category, value); }
        }

        public CategorySortOrders SortOrders { get; set; }

        protected override void OnInitialize(Category parameter)
        {
            base.OnInitialize(parameter);
            Category = parameter;
            Title = Category?.Title;
        }

        protected async override void DoOnAppearing()
        {
            base.DoOnAppearing();

            await BusyAction(async () => 
            {
                if (SortOrders == null)
                {
                    SortOrders = await _categoryService.GetSortOrders();
                }
                
                if (Category != null)
                {
                    Url = _categoryService.GetProductListUrl(Category.Url, SortOrders);
                }
                else
                {
                    // Without a category there is no URL to load, so the page navigates back.
                    NavigationService.GoBack();
                }
            });
        }

        protected async override void OnNavigating(WebNavigatingEventArgs e)
        {
            base.OnNavigating(e);
            if (UrlHelper.IsProductUrl(e.Url))
            {
                // Cancels the web view's own navigation so the product opens as a ProductDetail
                // page with the link as its parameter. NotifyDone then lowers the busy counter,
                // clamped at zero.
                e.Cancel = true;
                IsNavigating = false;
                await NavigationService.NavigateTo(NavigationTarget.ProductDetail, e.Url);
                NotifyDone();
            }
        }
    }
}
