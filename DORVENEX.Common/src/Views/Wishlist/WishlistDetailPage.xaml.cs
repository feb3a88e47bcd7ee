using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Wishlist
{
    /// <summary>
    /// The products of one wishlist: change, remove, or add one or all to the basket.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishlistDetailPage : BaseContentPage
    {
        public WishlistDetailPage()
        {
            InitializeComponent();
        }
    }
}
