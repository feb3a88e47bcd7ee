/*
 * Gives tab pages a helper that sends a "HideSearchBar" message through MessagingCenter.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Views.Tabs
{
    public abstract class BaseTabContentPage : BaseContentPage
    {
        protected void DeactivateSearchBar()
        {
            MessagingCenter.Send<object>(this, "HideSearchBar");
        }
    }
}
