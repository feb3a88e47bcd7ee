using System;
using DORVENEX.Common.Views.Popups;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace DORVENEX.Common.Popups
{
    /// <summary>
    /// The views shown for each popup type: Get gives the content that PopupService wraps in a
    /// popup page, GetCustomPopup a popup page of its own. Each call gives a fresh one.
    /// </summary>
    public static class PopupRegistration
    {
        public static View Get(PopupType popupType)
        {
            switch (popupType)
            {
                case PopupType.EditProductQuantity:
                    return new EditProductQuantityView();
                case PopupType.EditProductAttribute:
                    return new EditProductAttribute();
                case PopupType.SyncBasket:
                    return new SyncBasketView();
                default:
                    throw new ArgumentOutOfRangeException(nameof(popupType), popupType, null);
            }
        }

        public static PopupPage GetCustomPopup(PopupType popupType)
        {
            switch (popupType)
            {
                case PopupType.QuickEditProductQuantity:
                    return new QuickEditProductQuantityPopupPage();
                default:
                    throw new ArgumentOutOfRangeException(nameof(popupType), popupType, null);
            }
        }
    }
}
