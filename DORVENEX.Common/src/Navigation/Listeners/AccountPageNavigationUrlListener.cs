/*
 * Describes navigation to the MyAccount target, marking it as a root page that belongs to the
 * MyAccount tab.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class AccountPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccount;

        public override TabType Tab => TabType.MyAccount;

        public override bool IsRootPage => true;
    }
}
