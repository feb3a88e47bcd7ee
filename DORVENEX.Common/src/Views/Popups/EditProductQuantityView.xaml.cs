using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Popups
{
    /// <summary>
    /// The quantity of a product, for an EditProductViewModel: minus, plus, typed, confirmed.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProductQuantityView : ContentView
    {
        public EditProductQuantityView()
        {
            InitializeComponent();
        }
    }
}
