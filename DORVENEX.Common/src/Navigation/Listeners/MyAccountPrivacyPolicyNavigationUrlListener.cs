/*
 * Opens the privacy policy in the my-account tab, with no parameter, not as root.
 */
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class MyAccountPrivacyPolicyNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.MyAccountPrivacyPolicy;

        public override TabType Tab => TabType.MyAccount;
    }
}
