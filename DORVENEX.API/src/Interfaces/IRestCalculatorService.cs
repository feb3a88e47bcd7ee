/*
 * Contract for reading the calculator configuration and computing the products for an event id and
 * a number of people.
 */
using System.Threading.Tasks;
using DORVENEX.API.Models;

namespace DORVENEX.API.Interfaces {
    public interface IRestCalculatorService {
        Task<CalculatorConfiguration> GetCalculatorConfiguration();
        Task<CalculatorProduct[]> CalculateEvent(long eventId, int numberOfPeople);
    }
}
