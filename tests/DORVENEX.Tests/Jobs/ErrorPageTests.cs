/*
 * Checks that a category tapped while offline shows the connection error page with its retry
 * button, and that retrying once online loads that same category with its products.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class ErrorPageTests
    {
        [Fact]
        public async Task LostConnectionShowsTheErrorPageAndItsReloadBringsThePageBack()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "tab Produkte", "offline", "tap Grill & Fleisch", "screen",
                "online", "tap Erneut versuchen", "screen");

            var screens = output.Split("> screen\n");
            Assert.Contains("title: Keine Internetverbindung", screens[1]);
            Assert.Contains("[Erneut versuchen]", screens[1]);
            Assert.Contains("title: Grill & Fleisch", screens[2]);
            Assert.Contains("[4] Bratwurst grob", screens[2]);
        }
    }
}
