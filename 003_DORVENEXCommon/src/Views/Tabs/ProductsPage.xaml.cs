using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Tabs
{
    /// <summary>
    /// The products tab: search box with the latest or hot searches, scanner and calculator
    /// buttons, and the top categories.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductsPage : BaseTabContentPage
    {
        public ProductsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The background image comes from the view model, so it is looked up again now.
            OnPropertyChanged(nameof(BackgroundImageSource));
        }
    }
}
