/*
 * Loads the calculator's settings and events, then computes a product list for one event and a
 * number of persons.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface ICalculatorService
    {
        Task<CalculatorConfiguration> GetCalculatorConfiguration();

        Task<IList<Product>> Calculate(CalculatorCategory category, int numberOfPersons);
    }
}
