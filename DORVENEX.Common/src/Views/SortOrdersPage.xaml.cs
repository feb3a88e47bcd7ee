using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// The sort orders of a product list: pick one, reset the pick, or apply it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortOrdersPage : BaseContentPage
    {
        public SortOrdersPage()
        {
            InitializeComponent();
        }
    }
}
