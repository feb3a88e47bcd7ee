/*
 * Maps each NavigationTarget to the page type and view model type that represent it. The table is
 * a static dictionary, filled once when the class is first used. Get is the only way to read it,
 * and it throws for any target without an entry. Eleven targets share WebViewPage and differ only
 * by view model, so for those the view model type is what tells the screens apart.
 */
using System;
using System.Collections.Generic;
using DORVENEX.Common.ViewModels;
using DORVENEX.Common.ViewModels.Auth;
using DORVENEX.Common.ViewModels.Calc;
using DORVENEX.Common.ViewModels.MyAccount;
using DORVENEX.Common.ViewModels.Tabs;
using DORVENEX.Common.ViewModels.Wishlist;
using DORVENEX.Common.Views;
using DORVENEX.Common.Views.Auth;
using DORVENEX.Common.Views.Calc;
using DORVENEX.Common.Views.Tabs;
using DORVENEX.Common.Views.Wishlist;

namespace DORVENEX.Common.Navigation
{
    /// <summary>
    /// Holds one registration as plain settable data. The table below creates one per target, and
    /// Get hands out that same instance every time, so changes to its properties are seen by later
    /// callers.
    /// </summary>
    public class NavigationRegistrationItem
    {
        /// <summary>
        /// Repeats the dictionary key. Each entry below sets it to the same value as its key, so
        /// keep the two in step when editing.
        /// </summary>
        public NavigationTarget Target { get; set; }

        /// <summary>
        /// Page type for the target. WebViewPage appears under several targets, so this alone does
        /// not identify the screen.
        /// </summary>
        public Type PageType { get; set; }

        /// <summary>
        /// View model type paired with the page. For WebViewPage entries it is the only field that
        /// tells them apart.
        /// </summary>
        public Type ViewModelType { get; set; }
    }

    /// <summary>
    /// Static, with the private table as its only state, so every caller sees the same
    /// registrations.
    /// </summary>
    public static class NavigationRegistration
    {
        /// <summary>
        /// The collection initializer calls Add for each entry, so a repeated key throws during
        /// type initialization and surfaces as a TypeInitializationException on first use of this
        /// class. The Home types carry the Views.Auth/Views.Calc and
        /// ViewModels.Auth/ViewModels.Calc prefixes because both namespaces are imported and each
        /// defines Home and HomeViewModel, which would make the short names ambiguous.
        /// </summary>
        private static readonly Dictionary<NavigationTarget, NavigationRegistrationItem> registeredNavigation = new Dictionary<NavigationTarget, NavigationRegistrationItem>
        {
            // Root pages
            { NavigationTarget.MainPage, new NavigationRegistrationItem { Target = NavigationTarget.MainPage, PageType = typeof(MainPage), ViewModelType = typeof(MainPageViewModel) } },
            { NavigationTarget.Home, new NavigationRegistrationItem { Target = NavigationTarget.Home, PageType = typeof(HomePage), ViewModelType = typeof(HomePageViewModel) } },
            { NavigationTarget.Products, new NavigationRegistrationItem { Target = NavigationTarget.Products, PageType = typeof(ProductsPage), ViewModelType = typeof(ProductsPageViewModel) } },
            { NavigationTarget.Wishlist, new NavigationRegistrationItem { Target = NavigationTarget.Wishlist, PageType = typeof(WishlistPage), ViewModelType = typeof(WishlistPageViewModel) } },
            { NavigationTarget.Basket, new NavigationRegistrationItem { Target = NavigationTarget.Basket, PageType = typeof(BasketPage), ViewModelType = typeof(BasketPageViewModel) } },
            { NavigationTarget.MyAccount, new NavigationRegistrationItem { Target = NavigationTarget.MyAccount, PageType = typeof(MyAccountPage), ViewModelType = typeof(MyAccountPageViewModel) } },
            // Content pages
            { NavigationTarget.Category, new NavigationRegistrationItem { Target = NavigationTarget.Category, PageType = typeof(CategoryPage), ViewModelType = typeof(CategoryPageViewModel) } },
            { NavigationTarget.ProductList, new NavigationRegistrationItem { Target = NavigationTarget.ProductList, PageType = typeof(ProductlistPage), ViewModelType = typeof(ProductlistPageViewModel) } },
            { NavigationTarget.ProductDetail, new NavigationRegistrationItem { Target = NavigationTarget.ProductDetail, PageType = typeof(ProductDetailPage), ViewModelType = typeof(ProductDetailPageViewModel) } },
            { NavigationTarget.SearchResult, new NavigationRegistrationItem { Target = NavigationTarget.SearchResult, PageType = typeof(WebViewPage), ViewModelType = typeof(SearchResultPageViewModel) } },
            { NavigationTarget.SortOrders, new NavigationRegistrationItem { Target = NavigationTarget.SortOrders, PageType = typeof(SortOrdersPage), ViewModelType = typeof(SortOrdersViewModel) } },
            { NavigationTarget.BarcodeScanner, new NavigationRegistrationItem { Target = NavigationTarget.BarcodeScanner, PageType = typeof(BarcodeScannerPage), ViewModelType = typeof(BarcodeScannerPageViewModel) } },
            // Auth pages
            { NavigationTarget.LoginHome, new NavigationRegistrationItem { Target = NavigationTarget.LoginHome, PageType = typeof(Views.Auth.Home), ViewModelType = typeof(ViewModels.Auth.HomeViewModel) } },
            { NavigationTarget.Login, new NavigationRegistrationItem { Target = NavigationTarget.Login, PageType = typeof(Login), ViewModelType = typeof(LoginViewModel) } },
            { NavigationTarget.Register, new NavigationRegistrationItem { Target = NavigationTarget.Register, PageType = typeof(WebViewPage), ViewModelType = typeof(RegisterViewModel) } },
            { NavigationTarget.PasswordRemind, new NavigationRegistrationItem { Target = NavigationTarget.PasswordRemind, PageType = typeof(WebViewPage), ViewModelType = typeof(RemindViewModel) } },
            // Calculator pages
            { NavigationTarget.CalculatorHome, new NavigationRegistrationItem { Target = NavigationTarget.CalculatorHome, PageType = typeof(Views.Calc.Home), ViewModelType = typeof(ViewModels.Calc.HomeViewModel) } },
            { NavigationTarget.CalculatorInfo, new NavigationRegistrationItem { Target = NavigationTarget.CalculatorInfo, PageType = typeof(WebViewPage), ViewModelType = typeof(InfoViewModel) } },
            { NavigationTarget.CalculatorDetail, new NavigationRegistrationItem { Target = NavigationTarget.CalculatorDetail, PageType = typeof(Detail), ViewModelType = typeof(DetailViewModel) } },
            { NavigationTarget.CalculatorResult, new NavigationRegistrationItem { Target = NavigationTarget.CalculatorResult, PageType = typeof(Result), ViewModelType = typeof(ResultViewModel) } },
            // Other screens
            { NavigationTarget.ErrorPage, new NavigationRegistrationItem { Target = NavigationTarget.ErrorPage, PageType = typeof(ErrorPage), ViewModelType = typeof(ErrorPageViewModel) } },
            //My account Pages
            { NavigationTarget.MyAccountAgb, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountAgb, PageType = typeof(WebViewPage), ViewModelType = typeof(TocPageViewModel) } },
            { NavigationTarget.MyAccountContact, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountContact, PageType = typeof(WebViewPage), ViewModelType = typeof(ContactPageViewModel) } },
            { NavigationTarget.MyAccountImprint, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountImprint, PageType = typeof(WebViewPage), ViewModelType = typeof(ImprintPageViewModel) } },
            { NavigationTarget.MyAccountMyOrders, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountMyOrders, PageType = typeof(WebViewPage), ViewModelType = typeof(MyOrdersPageViewModel) } },
            { NavigationTarget.MyAccountPrivacyPolicy, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountPrivacyPolicy, PageType = typeof(WebViewPage), ViewModelType = typeof(PrivacyPolicyPageViewModel) } },
            { NavigationTarget.MyAccountProfileManagement, new NavigationRegistrationItem { Target = NavigationTarget.MyAccountProfileManagement, PageType = typeof(WebViewPage), ViewModelType = typeof(ProfileManagementPageViewModel) } },
            //Wishlist pages
			{ NavigationTarget.WishlistSelect, new NavigationRegistrationItem { Target = NavigationTarget.WishlistSelect, PageType = typeof(WishlistSelectPage), ViewModelType = typeof(WishlistSelectViewModel) } },
			{ NavigationTarget.WishlistDetail, new NavigationRegistrationItem { Target = NavigationTarget.WishlistDetail, PageType = typeof(WishlistDetailPage), ViewModelType = typeof(WishlistDetailViewModel) } },
            { NavigationTarget.BasketCheckout, new NavigationRegistrationItem { Target = NavigationTarget.BasketCheckout, PageType = typeof(WebViewPage), ViewModelType = typeof(BasketCheckoutViewModel) } },

		};

        /// <summary>
        /// Returns the shared registration object for a target. The lookup is a plain dictionary
        /// key test, so any enum value not listed above fails here rather than returning null.
        /// </summary>
        public static NavigationRegistrationItem Get(NavigationTarget target)
        {
            // Checked first so that an unknown target fails with a message naming it, instead of a
            // bare KeyNotFoundException from the indexer.
            if (!registeredNavigation.ContainsKey(target))
            {
                // Throws a plain Exception, so callers cannot catch this case by a narrower type.
                // The message includes the enum member name of the target.
                throw new Exception($"There is no registration for target: {target}");
            }

            return registeredNavigation[target];
        }
    }
}
