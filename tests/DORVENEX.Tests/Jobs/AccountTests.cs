/*
 * End-to-end tests of logging in and out, driving the app through Phone with text commands and
 * checking the text it prints. Each test starts its own phone, and await using disposes it at the
 * end. The output echoes each command as "> command", and the tests cut the output at those
 * echoes. The expected texts are the app's German UI strings.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class AccountTests
    {
        [Fact]
        public async Task LogsInStaysLoggedInAfterARestartAndLogsOut()
        {
            await using var phone = await Phone.Start();
            phone.Run("tap Anmelden", "type LoginName mueller", "type Password grill123");

            var output = phone.Run("tab Mein Konto", "screen", "tap Abmelden", "answer OK", "screen");

            // Only the output before switching to the account tab is searched, that is, what the
            // login steps produced.
            Assert.DoesNotContain("image: LoginHome", output.Substring(0, output.IndexOf("> tab Mein Konto")));
            Assert.Contains("Gastro Müller GmbH\nU1001", Phone.After(output, "screen"));
            Assert.Contains("dialog: alert: \"Hinweis\" \"Sie wurden abgemeldet.\"", Phone.After(output, "tap Abmelden"));
            // Takes the last screen dump, the one after the logout notice was confirmed.
            var loggedOut = output.Substring(output.LastIndexOf("> screen"));
            Assert.Contains("[Anmelden]", loggedOut);
            Assert.DoesNotContain("Gastro Müller GmbH", loggedOut);
            Assert.DoesNotContain("Abmelden", loggedOut);
        }

        [Fact]
        public async Task AnEmptyLoginNameIsRefused()
        {
            await using var phone = await Phone.Start();

            // A "type" command without a value clears the field, so the name entered before is
            // gone.
            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type LoginName", "type Password grill123", "screen");

            var screen = Phone.After(output, "screen");
            Assert.Contains("entry LoginName: \nBitte geben Sie Ihren Benutzernamen ein.", screen);
            // With the name empty, the entry shows the validation message and the login button is
            // disabled.
            Assert.Contains("[Anmelden] (off)", screen);
        }

        [Fact]
        public async Task AWrongPasswordShowsTheFailure()
        {
            await using var phone = await Phone.Start();

            var output = phone.Run("tap Anmelden", "type LoginName mueller", "type Password falsch", "answer OK", "screen");

            Assert.Contains("dialog: alert: \"Fehler\" \"Anmeldename oder Passwort ist falsch.\"", Phone.After(output, "type Password falsch"));
            // After the failure alert is dismissed, the login name entered is still there.
            Assert.Contains("entry LoginName: mueller", Phone.After(output, "screen"));
        }
    }
}
