/*
 * Lets a popup's content say whether it may be closed now.
 */
namespace DORVENEX.Common.Interfaces
{
    public interface IPopupCloseable
    {
        bool AllowClosePopup { get; }
    }
}
