using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// A web page of the shop; shared by every BaseWebViewViewModel that needs nothing more.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : BaseContentPage
    {
        public WebViewPage()
        {
            InitializeComponent();
        }
    }
}
