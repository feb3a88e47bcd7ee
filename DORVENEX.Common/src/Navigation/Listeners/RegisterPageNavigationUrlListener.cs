/*
 * Shows registration as a modal outside any tab, with no parameter.
 */
namespace DORVENEX.Common.Navigation.Listeners
{
    public class RegisterPageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.Register;

        public override bool DisplayModal => true;
    }
}
