/*
 * Checks that navigation from the home page, picking a hot search and pinning a product to a
 * wishlist each print a tracking line with its event data.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class TrackingTests
    {
        [Fact]
        public async Task APersonsActionsAreTracked()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type Password grill123", "link 13",
                "tab Produkte", "tap Beliebte Suchen anzeigen", "tap Bier", "link 1", "tap Auf die Merkliste");

            // Link 13 on the home page leads to the wishlists, the URL that the navigation event
            // reports.
            Assert.Contains("track: HomePageNavigationTrackingData NavigatedPageUrl=https://dorvenex-app/wishlist", Phone.After(output, "link 13"));
            Assert.Contains("track: SearchTrackingData Favourites=Bier", Phone.After(output, "tap Bier"));
            Assert.Contains("track: WishlistTrackingData PinButtonSource=ProductDetails", Phone.After(output, "tap Auf die Merkliste"));
        }
    }
}
