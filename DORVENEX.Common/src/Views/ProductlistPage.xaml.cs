using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// A category's product list (a web page) with the sort button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductlistPage : BaseContentPage
    {
        public ProductlistPage()
        {
            InitializeComponent();
        }
    }
}
