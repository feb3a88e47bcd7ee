/*
 * Pages the app can navigate to, grouped into main tabs, catalog, search, scanner, login,
 * calculator, account, wishlist, error and checkout pages.
 */
namespace DORVENEX.Common.Navigation
{
    public enum NavigationTarget
    {
        /// <summary>
        /// None is first, so it is the value of an unset NavigationTarget (0).
        /// </summary>
        None,

        MainPage,
        Home,
        Products,
        Wishlist,
        Basket,
        MyAccount,

        Category,
        ProductList,
        ProductDetail,

        SearchResult,
        SortOrders,

        BarcodeScanner,

        LoginHome,
        Login,
        Register,
        PasswordRemind,

        CalculatorHome,
        CalculatorInfo,
        CalculatorDetail,
        CalculatorResult,

        MyAccountProfileManagement,
        MyAccountMyOrders,
        MyAccountContact,
        MyAccountAgb,
        MyAccountPrivacyPolicy,
        MyAccountImprint,

        WishlistSelect,
        WishlistDetail,

        ErrorPage,

        BasketCheckout
    }
}
