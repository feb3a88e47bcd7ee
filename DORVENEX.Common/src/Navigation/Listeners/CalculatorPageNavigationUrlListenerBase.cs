/*
 * Holds the parameter logic shared by the modal calculator listeners. Each subclass says where in
 * the URL the event id sits and how many persons to use. CreateParameter then looks the event up
 * in the configuration from ICalculatorService and wraps both values in a
 * CalculatorCategoryToCalculate.
 */
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Navigation.Listeners
{
    public abstract class CalculatorPageNavigationUrlListenerBase : BaseNavigationUrlListener
    {
        private readonly ICalculatorService _calculatorService;

        protected CalculatorPageNavigationUrlListenerBase(ICalculatorService calculatorService)
        {
            _calculatorService = calculatorService;
        }

        public override bool DisplayModal => true;

        public override object CreateParameter(string url)
        {
            long eventId = GetUrlParamId(url, EventParamPosition);
            int numberOfPersons = GetNumberOfPersons(url);
            // An id of zero or below gives a null parameter, and the calculator service is never
            // called.
            if (eventId > 0)
            {
                // The configuration is loaded on a worker task, and this call blocks until the
                // task finishes.
                var configuration = Task.Run(async () => await _calculatorService.GetCalculatorConfiguration()).Result;

                // Category is null when no event has the id, and SingleOrDefault throws if several
                // events share it.
                return new CalculatorCategoryToCalculate
                {
                    Category = configuration.Events.SingleOrDefault(x => x.Id == eventId),
                    NumberOfPersons = numberOfPersons
                };
            }

            return null;
        }

        protected abstract int GetNumberOfPersons(string url);

        protected abstract int EventParamPosition { get; }
    }
}
