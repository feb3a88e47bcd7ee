/*
 * Navigation page that only passes its root page on to NavigationPage.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Views
{
    public class BaseNavigationPage : NavigationPage
    {
        public BaseNavigationPage(Page root) : base(root)
        {
        }
    }
}
