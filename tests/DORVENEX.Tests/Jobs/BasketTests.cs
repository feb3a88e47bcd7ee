/*
 * End-to-end basket tests through Phone: adding products from shop pages, changing and removing
 * lines, cancelling and completing checkout, and choosing between the app's basket and one changed
 * directly on the shop server. LogInAndAddCola holds the shared first steps, and AssertInOrder
 * checks that texts appear in sequence. AddInShop changes the server's basket for the same user
 * over the shop's HTTP API, outside the app, to cause a mismatch.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class BasketTests
    {
        /// <summary>
        /// The later checks expect Cola at quantity 2 after these steps, at 12,90 € each and 25,80
        /// € in total.
        /// </summary>
        private static readonly string[] LogInAndAddCola =
        {
            "tap Anmelden", "type LoginName mueller", "type Password grill123", "link 5", "tap In den Warenkorb", "tap OK"
        };

        [Fact]
        public async Task ListsChangesAndRemovesLinesAfterTheDisclaimerShownOnce()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run(LogInAndAddCola.Concat(new[]
            {
                "link 1", "tap In den Warenkorb", "tap OK", "tab Warenkorb", "answer OK", "screen",
                "tap Menge: 2", "type Quantity 4", "tap OK", "screen",
                "tap Mineralwasser still", "answer Entfernen", "answer Entfernen",
                "tap Bearbeiten", "answer Alle entfernen", "answer Entfernen", "screen"
            }).ToArray());

            // Splitting into two parts means the "Hinweis" alert appears exactly once in the whole
            // run, when the basket is first opened.
            Assert.Equal(2, output.Split("alert: \"Hinweis\"").Length);
            // The sums follow from the prices: 25,80 + 6,99 = 32,79 €, and after the change to 4,
            // 4 × 12,90 + 6,99 = 58,59 €.
            AssertInOrder(output, "> tab Warenkorb", "alert: \"Hinweis\"",
                "- Cola\n  Preis: 12,90 €\n  Gesamt: 25,80 €\n  [Menge: 2]", "- Mineralwasser still\n  Preis: 6,99 €", "Summe: 32,79 €",
                "toast: Die Menge von Cola wurde geändert.", "[Menge: 4]", "Summe: 58,59 €",
                "toast: Mineralwasser still wurde aus dem Warenkorb entfernt.",
                "toast: Alle Artikel wurden aus dem Warenkorb entfernt.", "Warenkorb ist leer");
        }

        [Fact]
        public async Task CheckoutCancelledKeepsTheBasketAndOrderedEmptiesIt()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run(LogInAndAddCola.Concat(new[]
            {
                "tab Warenkorb", "answer OK", "tap Zur Kasse", "screen", "link 2", "screen",
                "tap Zur Kasse", "link 1", "link 1", "screen"
            }).ToArray());

            // The first visit to checkout is cancelled and leaves quantity 2 in the basket; the
            // second is completed, sends the tracking text and empties the basket.
            AssertInOrder(output, "title: Kasse", "2 × Cola (24 x 0,33 l) à 12,90 € = 25,80 €",
                "toast: Die Bestellung wurde abgebrochen.", "title: Warenkorb", "[Menge: 2]",
                "toast: Vielen Dank für Ihre Bestellung!", "track: CheckoutTarckingData CloseCheckoutAfterSuccessPayment=1",
                "Warenkorb ist leer");
        }

        [Fact]
        public async Task AsksWhichBasketToKeepWhenTheShopsBasketDiffers()
        {
            await using var phone = await Phone.Start();
            phone.Run(LogInAndAddCola);

            // Adds three items to the server's basket, so it no longer matches the app's basket.
            await AddInShop(phone, "1001", 3);
            var fromShop = phone.Run("tab Warenkorb", "tap Warenkorb aus dem Shop übernehmen", "answer OK", "screen");
            await AddInShop(phone, "1002", 1);
            // Keeping the app's basket ignores the second item added in the shop, so checkout
            // still totals 46,77 € and Apfelschorle never appears.
            var fromApp = phone.Run("tab Warenkorb", "tap Warenkorb der App behalten", "tap Zur Kasse", "screen");

            // Taking the shop's basket gives 46,77 €: 25,80 € for two Cola plus 3 × 6,99 € for the
            // items added in the shop.
            AssertInOrder(Phone.After(fromShop, "screen"), "[Menge: 2]", "Mineralwasser still", "[Menge: 3]", "Summe: 46,77 €");
            Assert.Contains("Gesamtsumme: 46,77 €", Phone.After(fromApp, "screen"));
            Assert.DoesNotContain("Apfelschorle", fromApp);
        }

        /// <summary>
        /// Logs in with the same user through AppLogin, takes AccessToken from its JSON answer, and
        /// posts a products object that maps the product id to the quantity.
        /// </summary>
        private static async Task AddInShop(Phone phone, string productId, int quantity)
        {
            using var http = new HttpClient();
            var api = phone.ShopUrl + "/epages/Dorvenex.sf?ObjectPath=/Shops/Dorvenex&ViewAction=";
            var login = new JObject { ["loginName"] = "mueller", ["password"] = "grill123" };
            var answer = await http.PostAsync(api + "AppLogin", new StringContent(login.ToString(), Encoding.UTF8, "application/json"));
            var add = new JObject
            {
                ["accessToken"] = JObject.Parse(await answer.Content.ReadAsStringAsync())["AccessToken"],
                ["products"] = new JObject { [productId] = quantity }
            };
            await http.PostAsync(api + "AppBasketAddProducts", new StringContent(add.ToString(), Encoding.UTF8, "application/json"));
        }

        /// <summary>
        /// Each search starts where the last match ended, so the texts must appear in the given
        /// order without overlapping; a failure message includes the whole output.
        /// </summary>
        private static void AssertInOrder(string output, params string[] texts)
        {
            var at = 0;
            foreach (var text in texts)
            {
                at = output.IndexOf(text, at, StringComparison.Ordinal);
                Assert.True(at >= 0, "not found in order: " + text + "\n" + output);
                at += text.Length;
            }
        }
    }
}
