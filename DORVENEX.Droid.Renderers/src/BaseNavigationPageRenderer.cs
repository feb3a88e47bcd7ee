/*
 * Android renderer for BaseNavigationPage. When the current page is a modal BaseContentPage, it
 * sets the toolbar's navigation icon to a drawable named by that page and sends clicks to the
 * page's close-modal event. OnLayout reapplies the icon after every base layout pass; OnClick
 * checks the same modal condition.
 */
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using DORVENEX.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(BaseNavigationPage), typeof(DORVENEX.Droid.Renderers.BaseNavigationPageRenderer))]

namespace DORVENEX.Droid.Renderers
{
    public class BaseNavigationPageRenderer : NavigationPageRenderer, Android.Views.View.IOnClickListener
    {

        protected override void OnLayout (bool changed, int l, int t, int r, int b)
        {
            base.OnLayout (changed, l, t, r, b);
            // Before any page is shown there is nothing to style, so return after the base layout.
            if (Element == null || Element.CurrentPage == null)
            {
                return;
            }
            BaseContentPage page = Element.CurrentPage as BaseContentPage;
            if(page != null && page.IsModal) {
                // IcoCloseModal must name a field of the generated Resource.Drawable class; the
                // field is static, so GetValue takes null.
                var drawableId = (int) typeof (Resource.Drawable).GetField (page.IcoCloseModal).GetValue (null);
                // Lollipop and later use the theme-aware overload.
                var drawable = Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop ? Context.Resources.GetDrawable(drawableId, Context.Theme) : Context.Resources.GetDrawable(drawableId);
                var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
                toolbar.NavigationIcon = drawable;

            }
        }

       

        public void OnClick(Android.Views.View v)
        {
           
            var page =  Element?.CurrentPage as BaseContentPage;
            if(page != null && page.IsModal) {
                    page.RaiseCloseModal();
            }
            else {
                    // Non-modal pages keep the base click handling.
                    base.OnClick(v);
            }
        }
    }
}
