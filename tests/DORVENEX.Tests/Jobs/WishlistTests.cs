/*
 * Checks wishlist handling: creating, renaming, emptying and removing a list, and editing a list's
 * products and moving them to the basket. It also covers what a customer who may not order sees on
 * a row, and the refusal of duplicate or empty names. Shared command arrays log in and build a
 * list holding one scanned product, and each test joins them with its own steps into one script.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class WishlistTests
    {
        /// <summary>
        /// Login steps shared by three tests; the test for a customer who may not order logs in
        /// with other credentials instead.
        /// </summary>
        private static readonly string[] LogIn = { "tap Anmelden", "type LoginName mueller", "type Password grill123" };

        /// <summary>Creates the wishlist Grillabend, scans a product onto it and goes back to the wishlists.</summary>
        private static readonly string[] CreateGrillabendWithAScannedProduct =
        {
            "tab Merklisten", "tap Merkliste anlegen", "answer Grillabend", "tab Produkte", "tap Scanner",
            "scan 4001234200019", "tap Auf die Merkliste", "tap Grillabend", "close", "close", "tab Merklisten"
        };

        [Fact]
        public async Task WishlistIsCreatedRenamedEmptiedAndRemoved()
        {
            await using var phone = await Phone.Start();

            // Renaming and removing go through the edit mode's action sheet, and emptying and
            // removal each need a second Entfernen to confirm.
            var output = phone.Run(LogIn.Concat(CreateGrillabendWithAScannedProduct).Concat(new[] { "screen", "tap Grillabend", "back",
                "tap Bearbeiten", "tap Grillabend", "answer Umbenennen", "answer Party", "screen",
                "tap Party", "answer Alle entfernen", "answer Entfernen", "screen",
                "tap Party", "answer Entfernen", "answer Entfernen", "screen" }).ToArray());

            // screens[1] also holds the rename toast because each part runs up to the next screen
            // command; likewise the emptying and removal toasts land in screens[2] and screens[3].
            var screens = output.Split("> screen\n");
            Assert.Contains("toast: Merkliste Grillabend wurde angelegt.", output);
            Assert.Contains("- Grillabend\n  1 Artikel\n", screens[1]);
            Assert.Contains("toast: Die Merkliste heißt jetzt Party.", screens[1]);
            Assert.Contains("- Party\n  1 Artikel\n", screens[2]);
            Assert.Contains("toast: Alle Artikel wurden aus der Merkliste entfernt.", screens[2]);
            Assert.Contains("- Party\n  0 Artikel\n", screens[3]);
            Assert.Contains("toast: Die Merkliste wurde entfernt.", screens[3]);
            Assert.Contains("Keine Merklisten", screens[4]);
            // Removing the list must not also report it as already gone.
            Assert.DoesNotContain("toast: Die Merkliste existiert nicht mehr.", output);
        }

        [Fact]
        public async Task WishlistDetailShowsItsProductsChangesRemovesAndPutsThemInTheBasket()
        {
            await using var phone = await Phone.Start();

            // The Grillfest calculation, with the person count left unchanged, fills the new list
            // with five products; the list then changes Bratwurst grob from 3 to 5 and removes
            // Grillkohle Buche after confirmation.
            var output = phone.Run(LogIn.Concat(new[] { "tab Produkte", "tap Rechner", "tap Grillfest", "tap Berechnen",
                "tap Auf die Merkliste", "tap Merkliste anlegen", "answer Grillabend", "close", "close", "close",
                "tab Merklisten", "tap Grillabend", "screen", "tap Menge: 3", "type Quantity 5", "tap OK",
                "tap Bearbeiten", "tap Grillkohle Buche", "answer Entfernen", "answer Entfernen", "screen",
                "tap Fertig", "tap Pils vom Fass", "tap Alle in den Warenkorb", "tab Warenkorb", "answer OK", "screen" }).ToArray());

            var screens = output.Split("> screen\n");
            Assert.Contains("title: Grillabend\ntoolbar: [Bearbeiten]\n5 Artikel\n- Bratwurst grob\n", screens[1]);
            Assert.Contains("Grillkohle Buche", screens[1]);
            Assert.Contains("toast: Die Menge von Bratwurst grob wurde geändert.", screens[1]);
            Assert.Contains("toast: Grillkohle Buche wurde aus der Merkliste entfernt.", screens[1]);
            Assert.Contains("4 Artikel\n- Bratwurst grob\n", screens[2]);
            Assert.Contains("[Menge: 5]", screens[2]);
            Assert.DoesNotContain("Grillkohle Buche\n", screens[2]);
            // Tapping a row outside edit mode puts that one product in the basket; Alle in den
            // Warenkorb then adds all of them, and the basket still lists four products.
            Assert.Contains("toast: Pils vom Fass wurde in den Warenkorb gelegt.", screens[2]);
            Assert.Contains("toast: Die Artikel wurden in den Warenkorb gelegt.", screens[2]);
            Assert.Contains("4 Artikel im Warenkorb\n- Pils vom Fass\n", screens[3]);
            Assert.Contains("Summe: 224,34 €", screens[3]);
        }

        [Fact]
        public async Task ARowOffersNothingOutsideEditModeToACustomerWhoMayNotOrder()
        {
            await using var phone = await Phone.Start();

            // This customer's login needs one more OK answer, and the shared script then builds
            // the same list for them.
            var output = phone.Run(new[] { "tap Anmelden", "type LoginName schmidt", "type Password sperre123", "answer OK" }
                .Concat(CreateGrillabendWithAScannedProduct)
                .Concat(new[] { "tap Grillabend", "tap Bratwurst grob", "tap Bearbeiten", "tap Bratwurst grob" }).ToArray());

            // Outside edit mode the row reacts to nothing for this customer.
            Assert.Equal("not tappable: Bratwurst grob\n", Phone.After(output, "tap Bratwurst grob"));
            // In edit mode the same row opens an action sheet beginning with Menge ändern.
            Assert.Contains("dialog: action sheet: [Menge ändern]", output.Substring(output.IndexOf("> tap Bearbeiten")));
        }

        [Fact]
        public async Task DuplicateAndEmptyNamesAreRefused()
        {
            await using var phone = await Phone.Start();

            // Party is created once, and a second Party and an empty name are each refused with an
            // alert answered by OK. Party is then renamed Fest, and Fest renamed Feier, which
            // frees both earlier names.
            var output = phone.Run(LogIn.Concat(new[] { "tab Merklisten", "tap Merkliste anlegen", "answer Party",
                "tap Neue Merkliste", "answer Party", "answer OK", "tap Neue Merkliste", "answer", "answer OK", "screen",
                "tap Bearbeiten", "tap Party", "answer Umbenennen", "answer Fest", "tap Fest", "answer Umbenennen", "answer Feier",
                "tap Fertig", "tap Neue Merkliste", "answer Fest" }).ToArray());

            Assert.Contains("dialog: alert: \"Name vergeben\" \"Eine Merkliste mit diesem Namen gibt es schon.\"", output);
            Assert.Contains("dialog: alert: \"Name fehlt\" \"Bitte geben Sie einen Namen ein.\"", output);
            // After both refusals only the first Party exists, still empty.
            Assert.Contains("toolbar: [Bearbeiten]\n- Party\n  0 Artikel\n[Neue Merkliste]\n", Phone.After(output, "screen"));
            // Fest is accepted again because the rename to Feier freed it.
            Assert.Contains("toast: Merkliste Fest wurde angelegt.", output.Substring(output.IndexOf("> tap Fertig")));
        }
    }
}
