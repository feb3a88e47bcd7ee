/*
 * Checks the basket popup and the wishlist picker on a product detail for a logged-in customer,
 * and that the popup refuses a quantity below the minimum order.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class ProductDetailTests
    {
        [Fact]
        public async Task AddsTheProductToTheBasketThroughThePopupAndToACreatedOrPickedWishlist()
        {
            await using var phone = await Phone.Start();

            // Going offline before picking Sommerfest makes that pick fail, so the wishlist is
            // picked a second time after Erneut versuchen; the toast check below therefore
            // searches only from the retry on.
            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type Password grill123", "link 5",
                "tap In den Warenkorb", "type Quantity 3", "tap OK",
                "tap Auf die Merkliste", "tap Merkliste anlegen", "answer Sommerfest",
                "link 1", "tap Auf die Merkliste", "offline", "tap Sommerfest", "online", "tap Erneut versuchen", "tap Sommerfest",
                "tab Warenkorb", "answer OK", "screen");

            Assert.Contains("toast: Cola wurde in den Warenkorb gelegt.", Phone.After(output, "tap OK"));
            Assert.Contains("toast: Cola wurde auf die Merkliste gesetzt.", Phone.After(output, "answer Sommerfest"));
            // No command in the whole run may print an error line, the offline pick included.
            Assert.DoesNotContain("error:", output);
            Assert.Contains("toast: Mineralwasser still wurde auf die Merkliste gesetzt.", output.Substring(output.IndexOf("> tap Erneut versuchen")));
            var basket = Phone.After(output, "screen");
            Assert.Contains("1 Artikel im Warenkorb", basket);
            Assert.Contains("[Menge: 3]", basket);
        }

        [Fact]
        public async Task AQuantityUnderTheMinimumOrderIsRefused()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type Password grill123", "link 5",
                "tap In den Warenkorb", "type Quantity 1", "tap OK", "answer OK", "screen");

            // With a minimum order of 2 pieces, quantity 1 is refused with an alert and nothing
            // goes into the basket.
            Assert.Contains("dialog: alert: \"Ungültige Menge\" \"Die Mindestbestellmenge ist 2 Stück.\"", Phone.After(output, "tap OK"));
            Assert.DoesNotContain("toast:", output);
            // After the alert the popup stays open with the entered 1 still in its field.
            Assert.Contains("entry Quantity: 1", Phone.After(output, "screen"));
        }
    }
}
