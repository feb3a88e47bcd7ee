/*
 * Opens profile management in the my-account tab, with no parameter, not as a root page.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class MyAccountProfileManagementPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccountProfileManagement;

        public override TabType Tab => TabType.MyAccount;
    }
}
