using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// A product's web page with the add-to-basket and add-to-wishlist buttons.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : BaseContentPage
    {
        public ProductDetailPage()
        {
            InitializeComponent();
        }
    }
}
