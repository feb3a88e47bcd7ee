/*
 * Checks the three ways into the catalogue: links on the start page, the category tree and the
 * search. Each test runs one command script in a fresh phone, splits the transcript at its screen
 * commands and looks for titles, list rows, article numbers and EANs in each part.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class CatalogueTests
    {
        [Fact]
        public async Task HomePageAppLinksOpenTheProductListAndTheProductDetail()
        {
            await using var phone = await Phone.Start();

            // The second link is taken after going back to the Start tab, so link 4 and link 5
            // both point into the start page, one to a product list and one to a product.
            var output = phone.Run("close", "screen", "link 4", "screen", "tab Start", "link 5", "screen");

            var screens = output.Split("> screen\n");
            Assert.Contains("Willkommen im Großhandel", screens[1]);
            Assert.Contains("title: Bier", screens[2]);
            Assert.Contains("[4] Pils vom Fass", screens[2]);
            Assert.Contains("tabs: Start | *Produkte*", screens[2]);
            Assert.Contains("title: Produkt", screens[3]);
            Assert.Contains("Art.-Nr. 10003, EAN 4001234100036", screens[3]);
        }

        [Fact]
        public async Task CategoryTreeLeadsToTheProductListItsSortOrdersAndTheProductDetail()
        {
            await using var phone = await Phone.Start();

            // The sort order is picked in a dialog and applied with Übernehmen; sorted by
            // ascending price, still water lands at entry 4 and the apple spritzer at entry 5.
            var output = phone.Run("close", "tab Produkte", "tap Getränke", "screen", "tap Wasser & Softdrinks",
                "tap Sortieren", "tap Preis aufsteigend", "tap Übernehmen", "screen", "link 4", "screen");

            var screens = output.Split("> screen\n");
            Assert.Contains("title: Getränke\nimage: Categories\n- Wasser & Softdrinks\n- Bier\n", screens[1]);
            Assert.Contains("3 Artikel, sortiert nach: Preis aufsteigend", screens[2]);
            Assert.Contains("[4] Mineralwasser still", screens[2]);
            Assert.Contains("[5] Apfelschorle", screens[2]);
            Assert.Contains("title: Produkt", screens[3]);
            Assert.Contains("Art.-Nr. 10001, EAN 4001234100012", screens[3]);
        }

        [Fact]
        public async Task SearchShowsHotSearchesResultsAndTheKeywordUnderLatestSearches()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "tab Produkte", "tap Beliebte Suchen anzeigen", "screen", "type SearchText Bier",
                "screen", "link 1", "screen", "close", "close", "tap Letzte Suchen anzeigen", "screen");

            var screens = output.Split("> screen\n");
            Assert.Contains("Beliebte Suchen\n[Letzte Suchen anzeigen]\nBratwurst\nBier\nWasser\nPappteller\n", screens[1]);
            Assert.Contains("2 Artikel gefunden.", screens[2]);
            Assert.Contains("[1] Pils vom Fass", screens[2]);
            Assert.Contains("Art.-Nr. 10010, EAN 4001234100104", screens[3]);
            // Bier shows under latest searches because it was typed as the search text earlier in
            // the same run.
            Assert.Contains("Letzte Suchen\n[Beliebte Suchen anzeigen]\nBier\n", screens[4]);
        }
    }
}
