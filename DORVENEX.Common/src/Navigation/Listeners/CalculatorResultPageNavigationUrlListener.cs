/*
 * Calculator result URLs carry two numbers: position 1 gives the person count and position 2 gives
 * the event id. For example, 4 at position 1 and 12 at position 2 yield event 12 for 4 persons.
 */
using DORVENEX.Common.Interfaces.Data;

namespace DORVENEX.Common.Navigation.Listeners
{
    public class CalculatorResultPageNavigationUrlListener : CalculatorPageNavigationUrlListenerBase
    {
        public CalculatorResultPageNavigationUrlListener(ICalculatorService calculatorService) : base(calculatorService)
        {
        }

        public override NavigationTarget Target => NavigationTarget.CalculatorResult;

		protected override int EventParamPosition => 2;
        protected override int GetNumberOfPersons(string url)
        {
            return (int)GetUrlParamId(url, 1);
        }
    }
}
