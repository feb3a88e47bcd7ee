using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The products tab: search box with the latest or hot searches, scanner and calculator
    /// buttons, and the top categories.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsPage : BaseTabContentPage
    {
        public ProductsPage()
        {
            InitializeComponent();
        }
    }
}
