using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Calc
{
    /// <summary>
    /// The chosen calculator event, with the button that calculates its products.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Detail : BaseContentPage
    {
        public Detail()
        {
            InitializeComponent();
        }
    }
}
