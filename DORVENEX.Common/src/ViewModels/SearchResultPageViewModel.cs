/*
 * Sets the title to the keyword and loads the given URL in the base web view; each navigation to a
 * product URL is cancelled and opened as a modal detail page instead.
 */
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    /// <summary>
    /// Shows the shop's search results for a keyword in a web view; product links open the
    /// product's detail page.
    /// </summary>
    public class SearchResultPageViewModel : BaseWebViewViewModel<SearchNavigationParam>
    {
        public SearchResultPageViewModel(INavigationService navigationService, IDialogService dialogService)
            : base(navigationService, dialogService)
        {
        }

        protected override void OnInitialize(SearchNavigationParam parameter)
        {
            base.OnInitialize(parameter);
            // A null parameter leaves Title and Url null rather than throwing.
            Title = parameter?.Keyword;
            Url = parameter?.Url;
        }

        protected override async void OnNavigating(WebNavigatingEventArgs e)
        {
            base.OnNavigating(e);
            if (UrlHelper.IsProductUrl(e.Url))
            {
                // Set before the first await, so it takes effect while the web view still reads
                // the event args.
                e.Cancel = true;
                IsNavigating = false;
                await NavigationService.NavigateToModal(NavigationTarget.ProductDetail, e.Url);
                NotifyDone();
            }
        }
    }
}
