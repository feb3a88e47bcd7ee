/*
 * Checks the scanner: a known EAN opens its product detail, while an unknown one raises a notice
 * and leaves the camera scanning.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class ScannerTests
    {
        [Fact]
        public async Task ScannedEanOpensItsProduct()
        {
            await using var phone = await Phone.Start();

            // The scanned code is that product's EAN, as the detail's article line repeats it.
            var output = phone.Run("close", "tap Scanner", "scan 4001234300016", "screen");

            var screen = Phone.After(output, "screen");
            Assert.Contains("title: Produkt", screen);
            Assert.Contains("Pappteller weiß", screen);
            Assert.Contains("Art.-Nr. 30001, EAN 4001234300016", screen);
        }

        [Fact]
        public async Task UnknownBarcodeSaysTheProductIsNotAvailableAndScanningGoesOn()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "tap Scanner", "scan 4000000000000", "answer OK", "screen");

            Assert.Contains("dialog: alert: \"Hinweis\" \"Dieses Produkt ist nicht verfügbar.\"", Phone.After(output, "scan 4000000000000"));
            // Once the notice is answered, the scanner page is still on top and scanning again.
            Assert.Contains("title: Scanner\nclose icon: ico_close_grey\ncamera: scanning", Phone.After(output, "screen"));
        }
    }
}
