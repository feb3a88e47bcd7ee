using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The account tab: the user or a login button, and the account options.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAccountPage : BaseTabContentPage
    {
        public MyAccountPage()
        {
            InitializeComponent();
        }
    }
}
