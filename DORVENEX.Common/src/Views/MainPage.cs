using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using Xamarin.Forms;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// The app's tabs, in TabType order; each tab is a navigation page whose root is resolved like
    /// any navigation target. A "DisplayTab" message selects a tab.
    /// </summary>
    public class MainPage : TabbedPage
    {
        private static readonly NavigationTarget[] Tabs =
        {
            NavigationTarget.Home, NavigationTarget.Products, NavigationTarget.Wishlist, NavigationTarget.Basket, NavigationTarget.MyAccount
        };

        public MainPage(INavigationService navigationService)
        {
            foreach (var target in Tabs)
            {
                var root = navigationService.Resolve(target, null, false);
                Children.Add(new BaseNavigationPage(root) { Title = root.Title });
            }

            MessagingCenter.Subscribe<object, int>(this, "DisplayTab", (sender, tab) => CurrentPage = Children[tab]);
        }

        /// <summary>
        /// The tabs' container is no navigation target of its own: when it appears, the previous
        /// target stays the page shown before, for the tab's page that appears with it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is IBaseViewModel viewModel)
            {
                viewModel.NavigationTarget = NavigationTarget.None;
            }
        }
    }
}
