using DORVENEX.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Popups
{
    /// <summary>
    /// Asks which basket to keep when the app's and the shop's baskets differ, for a
    /// SyncBasketViewModel. The popup cannot be closed without a choice.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncBasketView : ContentView, IPopupCloseable
    {
        public SyncBasketView()
        {
            InitializeComponent();
        }

        public bool AllowClosePopup => false;
    }
}
