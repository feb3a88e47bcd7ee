using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Auth
{
    /// <summary>
    /// Asks the user to log in or to register before a step that needs an account.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : BaseContentPage
    {
        public Home()
        {
            InitializeComponent();
        }
    }
}
