/*
 * Contract for showing popups chosen by a PopupType with an untyped view model and an optional
 * close callback, and for hiding them.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.Common.Popups;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IPopupService
    {
        Task HidePopup();

        Task ShowPopup(PopupType popupType, object popupViewModel, Action closeCallback = null);

        Task ShowCustomPopup(PopupType popupType, object popupViewModel, Action closeCallback = null);
    }
}
