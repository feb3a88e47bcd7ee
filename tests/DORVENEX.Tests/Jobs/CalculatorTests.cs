/*
 * Checks the quantity calculator end to end. Each test types one command script into a freshly
 * started phone and reads back the printed transcript. The first test walks from login through the
 * person counter, the info page and an occasion to a calculated list, then sends that list to the
 * basket and to a newly named wishlist. The second checks that a person count out of range is
 * refused.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class CalculatorTests
    {
        [Fact]
        public async Task CalculatorResultForTheNumberOfPersonsGoesToTheBasketAndAWishlist()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type Password grill123",
                "tab Produkte", "tap Rechner", "tap +", "tap +", "tap -", "screen", "tap Info", "screen", "back",
                "tap Personenzahl ändern", "answer 20", "tap Grillfest", "screen", "tap Berechnen", "screen",
                "tap In den Warenkorb", "tap Auf die Merkliste", "tap Merkliste anlegen", "answer Grillabend");

            // Splitting on the screen command makes element i hold the i-th screen plus whatever
            // later commands print before the next screen, which is why screens[4] also carries
            // both toasts.
            var screens = output.Split("> screen\n");
            Assert.Contains("Personen: 2\n[-]\n[+]\n[Personenzahl ändern]\n- Grillfest\n- Geburtstagsfeier\n- Sommerfest\n", screens[1]);
            Assert.Contains("title: Info", screens[2]);
            Assert.Contains("So funktioniert der Mengenrechner", screens[2]);
            Assert.Contains("Grillfest\n[Berechnen]\n", screens[3]);
            Assert.Contains("5 Artikel\n- Bratwurst grob\n", screens[4]);
            Assert.Contains("- Bratwurst grob\n  Packung\n  [Menge: 4]", screens[4]);
            Assert.Contains("- Nackensteak mariniert\n  Packung\n  [Menge: 3]", screens[4]);
            Assert.Contains("toast: Die Artikel wurden in den Warenkorb gelegt.", screens[4]);
            Assert.Contains("toast: Die Artikel wurden auf die Merkliste gesetzt.", screens[4]);
        }

        [Fact]
        public async Task NumberOfPersonsOutsideItsBoundsIsRefusedAndTheOldOneKept()
        {
            await using var phone = await Phone.Start();

            // Answering 600 exceeds the limit of 500 given in the alert, so the count stays at the
            // 2 left by the one plus tap.
            var output = phone.Run("close", "tab Produkte", "tap Rechner", "tap +", "tap Personenzahl ändern", "answer 600", "answer OK", "screen");

            Assert.Contains("dialog: alert: \"Ungültige Personenzahl\" \"Bitte geben Sie eine Personenzahl zwischen 1 und 500 ein.\"", output);
            Assert.Contains("Personen: 2\n", Phone.After(output, "screen"));
        }
    }
}
