/*
 * Builds the calculator detail parameter for the CalculatorDetail target. The event id is read
 * from URL position 1, and the person count is fixed at 10, so the URL never sets it.
 */
using DORVENEX.Common.Interfaces.Data;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class CalculatorDetailPageNavigationUrlListener : CalculatorPageNavigationUrlListenerBase
    {
        public CalculatorDetailPageNavigationUrlListener(ICalculatorService calculatorService) : base(calculatorService)
        {
        }

        public override NavigationTarget Target => NavigationTarget.CalculatorDetail;
        protected override int GetNumberOfPersons(string url)
        {
            return 10;
        }

        protected override int EventParamPosition => 1;
    }
}
