/*
 * Where product info is shown: popup, basket, wishlist or calculator.
 */
namespace DORVENEX.Common.Enums
{
    public enum ProductInfoViewType
    {
        PopUp,
        Basket,
        WishList,
        Calculator
    }
}
