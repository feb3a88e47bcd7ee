/*
 * Checks that the app starts on a login page with a close icon and the synchronised background
 * image, and that closing it shows all five tabs with Start selected.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public async Task AppOpensOnItsTabsWithTheSynchronisedBackgroundImages()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "screen");

            var first = output.Substring(0, output.IndexOf("> close"));
            Assert.Contains("close icon: ico_close_grey", first);
            Assert.Contains("image: LoginHome", first);
            Assert.Contains("tabs: *Start* | Produkte | Merklisten | Warenkorb | Mein Konto", Phone.After(output, "screen"));
        }
    }
}
