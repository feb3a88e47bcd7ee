/*
 * Opens the imprint page in the my-account tab, with no parameter, not as root.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class MyAccountImprintPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccountImprint;

        public override TabType Tab => TabType.MyAccount;
    }
}
