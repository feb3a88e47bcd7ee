using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views
{
    /// <summary>
    /// The sub-categories of a category.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryPage : BaseContentPage
    {
        public CategoryPage()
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
