/*
 * Opens the contact page in the my-account tab, with no parameter, not as root.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class MyAccountContactPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccountContact;

        public override TabType Tab => TabType.MyAccount;
    }
}
