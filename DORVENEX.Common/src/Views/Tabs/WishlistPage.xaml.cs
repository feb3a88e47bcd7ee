using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The wishlists tab: the user's wishlists, a new one, and the edit mode.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishlistPage : BaseTabContentPage
    {
        public WishlistPage()
        {
            InitializeComponent();
        }
    }
}
