/*
 * Keeps process-wide navigation state in static properties: the current and previous
 * NavigationTarget, read by the root-tab check, plus the ErrorPageDisplaying and
 * ErrorPageDisplayed flags.
 */
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Views;
using Xamarin.Forms;

namespace DORVENEX.Common.Utils
{
    public static class NavigationHelper
    {
        public static NavigationTarget CurrentTarget { get; private set; } = NavigationTarget.Home;
        public static NavigationTarget PreviousTarget { get; private set; } = NavigationTarget.Home;

        public static bool ErrorPageDisplayed { get; private set; }
        public static bool ErrorPageDisplaying { get; private set; }

        /// <summary>
        /// None is ignored. Starting from Home, setting Basket gives Previous Home and Current
        /// Basket; setting Basket again makes both Basket.
        /// </summary>
        public static void SetCurrentTarget(NavigationTarget navigationTarget)
        {
            if (navigationTarget != NavigationTarget.None)
            {
                PreviousTarget = CurrentTarget;
                CurrentTarget = navigationTarget;
            }
        }

        public static bool IsAnyTabRootPage()
        {
            return CurrentTarget == NavigationTarget.Home ||
                   CurrentTarget == NavigationTarget.Basket ||
                   CurrentTarget == NavigationTarget.MyAccount ||
                   CurrentTarget == NavigationTarget.Products ||
                   CurrentTarget == NavigationTarget.Wishlist;
        }

        public static void SetErrorPageDisplaying(bool value)
        {
            ErrorPageDisplaying = value;
        }

        public static void SetErrorPageDisplayed(bool value)
        {
            ErrorPageDisplayed = value;

            // Clearing Displayed also clears Displaying; setting it true leaves Displaying
            // unchanged.
            if (!value)
            {
                ErrorPageDisplaying = false;
            }
        }
    }
}
