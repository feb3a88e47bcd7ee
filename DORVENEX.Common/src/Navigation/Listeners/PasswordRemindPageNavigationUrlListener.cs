/*
 * Shows the password reminder as a modal, outside any tab, with no parameter.
 */
namespace DORVENEX.Common.Navigation.Listeners
{
    public class PasswordRemindPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.PasswordRemind;

        public override bool DisplayModal => true;
    }
}
