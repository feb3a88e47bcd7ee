using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The home tab: the shop's home page, the search box, the scanner and calculator buttons.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseTabContentPage
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
