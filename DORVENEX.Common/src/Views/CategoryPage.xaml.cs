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
    }
}
