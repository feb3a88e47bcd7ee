using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Popups
{
    /// <summary>
    /// A popup page of its own for the quick quantity change; its content is the same quantity
    /// view, for the same EditProductViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickEditProductQuantityPopupPage : PopupPage
    {
        public QuickEditProductQuantityPopupPage()
        {
            InitializeComponent();
        }
    }
}
