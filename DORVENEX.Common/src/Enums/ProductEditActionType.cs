/*
 * What a product edit did: changed the quantity, removed the product or changed an attribute.
 */
namespace DORVENEX.Common.Enums
{
    public enum ProductEditActionType
    {
        QuantityChanged,
        Removed,
        AttributeChanged
    }
}
