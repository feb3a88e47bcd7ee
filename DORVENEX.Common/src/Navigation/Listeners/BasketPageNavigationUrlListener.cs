/*
 * Describes navigation to the Basket target, marking it as a root page that belongs to the Basket
 * tab.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class BasketPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.Basket;

        public override TabType Tab => TabType.Basket;

        public override bool IsRootPage => true;
    }
}
