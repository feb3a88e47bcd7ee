/*
 * Which product popup variant to show: details, basket or calculator.
 */
namespace DORVENEX.Common.Enums
{
    public enum ProductPopUpViewTypes
    {
        ProductDetailPopUp,
        BasketPopUp,
        CalculatorPopUp
    }
}
