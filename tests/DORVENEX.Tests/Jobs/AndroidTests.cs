/*
 * Checks that a modal page opened from the Produkte tab shows the close icon, and that a close
 * command returns to the tab with no icon.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class AndroidTests
    {
        [Fact]
        public async Task ModalShowsTheCloseIconAndItsClickClosesIt()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "tab Produkte", "tap Rechner", "screen", "close", "screen");

            Assert.Contains("close icon: ico_close_grey", Phone.After(output, "screen"));
            // The last screen dump is the one after closing the modal.
            var afterClose = output.Substring(output.LastIndexOf("> screen"));
            Assert.Contains("title: Produkte", afterClose);
            Assert.DoesNotContain("close icon", afterClose);
        }
    }
}
