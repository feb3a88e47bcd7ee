/*
 * A Product with a Portion string, and a bare event product reference made of an article number
 * and a name.
 */
namespace DORVENEX.API.Models
{
    public class CalculatorProduct : Product
    {
        public string Portion { get; set; }
    }

    public class CalculatorEventProduct
    {
        public string ArtNumber { get; set; }

        public string Name { get; set; }
    }
}
