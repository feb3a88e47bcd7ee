// Stand-in for the Rg.Plugins.Popup package: a popup page is a content page shown above the
// current page, kept on PopupNavigation's stack instead of a navigation stack.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
