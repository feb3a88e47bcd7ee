using DORVENEX.Common.Interfaces;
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
    }
}
