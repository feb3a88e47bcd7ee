/*
 * Builds the parameter the same way as the detail listener, but for the CalculatorInfo target. The
 * event id comes from URL position 1, and the person count is fixed at 10 whatever the URL holds.
 */
using DORVENEX.Common.Interfaces.Data;

namespace DORVENEX.Common.Navigation.Listeners
{
    internal class CalculatorInfoPageNavigationUrlListener : CalculatorPageNavigationUrlListenerBase
    {
        public CalculatorInfoPageNavigationUrlListener(ICalculatorService calculatorService) : base(calculatorService)
        {
        }

        public override NavigationTarget Target => NavigationTarget.CalculatorInfo;
        protected override int GetNumberOfPersons(string url)
        {
            return 10;
        }

		protected override int EventParamPosition => 1;
    }
}
