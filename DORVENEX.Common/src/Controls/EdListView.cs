/*
 * Creates a recycling ListView with no header, footer or separators, a transparent background, and
 * selection cleared after each pick.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Controls
{
    public class EdListView : ListView
    {
        public EdListView() : base(ListViewCachingStrategy.RecycleElement)
        {
            Header = null;
            Footer = null;
            SeparatorVisibility = SeparatorVisibility.None;
            BackgroundColor = Xamarin.Forms.Color.Transparent;

            ItemSelected += (sender, e) =>
            {
                SelectedItem = null;
            };
        }
    }
}
