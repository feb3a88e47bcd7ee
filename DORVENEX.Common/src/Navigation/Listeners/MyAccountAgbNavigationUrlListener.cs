/*
 * Describes navigation to the MyAccountAgb target and assigns it to the MyAccount tab.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    internal class MyAccountAgbNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccountAgb;
        public override TabType Tab => TabType.MyAccount;
    }
}
