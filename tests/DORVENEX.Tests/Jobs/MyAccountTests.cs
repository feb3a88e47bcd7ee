/*
 * Walks the account tab in one script, first as a guest and then after logging in, checking the
 * info pages, the video channel link, the push switch and the customer pages.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class MyAccountTests
    {
        [Fact]
        public async Task ShowsItsOptionsPagesVideoChannelAndPushSwitch()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("close", "tab Mein Konto", "screen",
                "tap Kontakt", "screen", "back", "tap AGB", "screen", "back",
                "tap Datenschutz", "screen", "back", "tap Impressum", "screen", "back",
                "tap Videokanal", "tap PushNotifications", "screen", "push Hallo Grillfreunde", "answer OK",
                "tap PushNotifications", "push Leise", "tap Anmelden", "tap Anmelden",
                "type LoginName mueller", "type Password grill123", "answer OK", "screen",
                "tap Profil verwalten", "screen", "back", "tap Meine Bestellungen", "screen");
            // After the guest account screen, parts 2 to 5 are the info pages, 6 the switch, 7 the
            // logged-in account, 8 the profile page and 9 the orders.
            var screens = output.Split("> screen\n");

            Assert.Contains("[Anmelden]\n- image: ico_account_tv\n  Videokanal", screens[1]);
            // Before login the account tab offers no order history.
            Assert.DoesNotContain("Meine Bestellungen", screens[1]);
            Assert.Contains("title: Kontakt\nweb: ", screens[2]);
            Assert.Contains("  title: Allgemeine Geschäftsbedingungen", screens[3]);
            Assert.Contains("  title: Datenschutzerklärung", screens[4]);
            Assert.Contains("  title: Impressum", screens[5]);
            // The video channel leaves the app, which the transcript reports as an opened web
            // address.
            Assert.Contains("opened: https://www.youtube.com/", Phone.After(output, "tap Videokanal"));
            Assert.Contains("switch PushNotifications: on", screens[6]);
            Assert.Contains("dialog: alert: \"Hallo Grillfreunde\"", Phone.After(output, "push Hallo Grillfreunde"));
            // The second tap turns push notifications off again, so this push prints nothing at
            // all.
            Assert.Equal(string.Empty, Phone.After(output, "push Leise"));
            Assert.Contains("Gastro Müller GmbH\nU1001\n- Mein Konto\n- image: ico_account_profil\n  Profil verwalten", screens[7]);
            Assert.Contains("  title: Passwort ändern\n  Passwort ändern\n  Neues Passwort für mueller:", screens[8]);
            // A customer without orders gets a placeholder text instead of a list.
            Assert.Contains("  Sie haben noch keine Bestellungen aufgegeben.", screens[9]);
        }
    }
}
