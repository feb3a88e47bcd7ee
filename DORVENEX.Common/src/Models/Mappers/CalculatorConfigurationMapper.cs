/*
 * Converts the API calculator configuration into the app model. Scalar fields are copied one to
 * one, and each API event becomes a CalculatorCategory, with EventId as Id and Title as Name.
 */
using System.Linq;

namespace DORVENEX.Common.Models.Mappers
{
    public static class CalculatorConfigurationMapper
    {
        public static CalculatorConfiguration Map(API.Models.CalculatorConfiguration configuration)
        {
            if (configuration == null)
            {
                return null;
            }

            // Events becomes a new list of new objects, so later changes to the API's event list
            // do not reach it.
            return new CalculatorConfiguration
            {
                MinNumberOfPeople = configuration.MinNumberOfPeople,
                MaxNumberOfPeople = configuration.MaxNumberOfPeople,
                CalculatorNoticeHeader = configuration.CalculatorNoticeHeader,
                CalculatorNoticeMessage = configuration.CalculatorNoticeMessage,
                CalculatorProductsDisclaimer = configuration.CalculatorProductsDisclaimer,
                Events = configuration.Events.Select(e => new CalculatorCategory
                {
                    Id = e.EventId,
                    Name = e.Title
                }).ToList()
            };
        }
    }
}
