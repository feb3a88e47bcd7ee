/*
 * Opens the wishlist tab's root page; CreateParameter isn't overridden, so no parameter is passed.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class WishlistPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.Wishlist;

        public override TabType Tab => TabType.Wishlist;

        public override bool IsRootPage => true;
    }
}
