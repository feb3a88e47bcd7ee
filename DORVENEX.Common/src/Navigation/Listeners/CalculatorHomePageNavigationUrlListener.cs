/*
 * Describes navigation to the CalculatorHome target, which is shown as a modal page.
 */
namespace DORVENEX.Common.Navigation.Listeners
{
    public class CalculatorHomePageNavigationUrlListener : BaseNavigationUrlListener
    {
        public override NavigationTarget Target => NavigationTarget.CalculatorHome;
        public override bool DisplayModal => true;
    }
}
