using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Utils;
using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// Shows a lost connection or a server error and reloads the page shown before it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorPage : BaseContentPage, IErrorPage
    {
        public ErrorPage()
        {
            InitializeComponent();
        }

        // While the error page is shown, navigation waits; it goes on once the page is closed.
        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavigationHelper.SetErrorPageDisplayed(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            NavigationHelper.SetErrorPageDisplayed(false);
        }
    }
}
