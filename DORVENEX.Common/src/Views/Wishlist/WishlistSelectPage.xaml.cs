using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Wishlist
{
    /// <summary>
    /// Picks the wishlist that products are added to, or creates a new one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishlistSelectPage : BaseContentPage
    {
        public WishlistSelectPage()
        {
            InitializeComponent();
        }
    }
}
