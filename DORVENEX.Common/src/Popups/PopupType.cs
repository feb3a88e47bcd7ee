/*
 * Kinds of popup that IPopupService can be asked to show.
 */
namespace DORVENEX.Common.Popups
{
    public enum PopupType
    {
        EditProductQuantity,
        QuickEditProductQuantity,
        EditProductAttribute,
        SyncBasket,
        PushNotification
    }
}
