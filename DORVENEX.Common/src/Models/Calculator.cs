/*
 * Calculator models. The configuration holds the allowed range of people, the notice and
 * disclaimer texts, and the events to choose from. CalculatorCategoryToCalculate pairs one event
 * with a number of persons for a calculation.
 */
using System.Collections.Generic;

namespace DORVENEX.Common.Models
{
    /// <summary>
    /// An event of the calculator, such as a barbecue.
    /// </summary>
    public class CalculatorCategory
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }

    public class CalculatorConfiguration
    {
        public int MinNumberOfPeople { get; set; }

        public int MaxNumberOfPeople { get; set; }

        public string CalculatorNoticeHeader { get; set; }

        public string CalculatorNoticeMessage { get; set; }

        public string CalculatorProductsDisclaimer { get; set; }

        public IList<CalculatorCategory> Events { get; set; }
    }

    public class CalculatorCategoryToCalculate
    {
        public CalculatorCategory Category { get; set; }

        public int NumberOfPersons { get; set; }
    }
}
