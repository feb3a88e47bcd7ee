using Xamarin.Forms.Xaml;

namespace DORVENEX.Common.Views.Calc
{
    /// <summary>
    /// The calculated products for an event, to add to the basket or to a wishlist.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Result : BaseContentPage
    {
        public Result()
        {
            InitializeComponent();
        }
    }
}
