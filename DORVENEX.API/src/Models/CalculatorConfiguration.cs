/*
 * Plain data for a calculator: minimum and maximum people counts, notice and disclaimer texts, and
 * events that each list their products by article number and name. Nothing here checks that the
 * minimum is at most the maximum.
 */
using System.Resources;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class CalculatorEvent
    {
        public long EventId { get; set; }

        public string Title { get; set; }

        public string IconUrl { get; set; }

        public string DetailImageUrl { get; set; }

        public CalculatorEventProduct[] Products { get; set; }
    }

    public class CalculatorConfiguration
    {
        public int MinNumberOfPeople { get; set; }

        public int MaxNumberOfPeople { get; set; }

        public string CalculatorNoticeHeader { get; set; }

        public string CalculatorNoticeMessage { get; set; }

        public string CalculatorProductsDisclaimer { get; set; }

        public CalculatorEvent[] Events { get; set; }
    }
}
