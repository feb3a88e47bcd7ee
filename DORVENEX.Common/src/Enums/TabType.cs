namespace DORVENEX.Common.Enums
{
    /// <summary>
    /// The tabs of the main page; Home..MyAccount index MainPage.Children.
    /// </summary>
    public enum TabType
    {
        Home = 0,
        Products = 1,
        Wishlist = 2,
        Basket = 3,
        MyAccount = 4,
        None
    }
}
