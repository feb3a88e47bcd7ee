using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The basket tab: its products, total and checkout, or a message when it is empty or the
    /// user is not logged in.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasketPage : BaseTabContentPage
    {
        public BasketPage()
        {
            InitializeComponent();
        }
    }
}
