using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Calc
{
    /// <summary>
    /// The calculator's start: the number of persons and the events to calculate for.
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
