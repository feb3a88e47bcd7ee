/*
 * Checks that the password reminder and the registration page open as web pages with their
 * addresses. It also checks that finishing registration logs the new customer in, since the
 * account tab then offers logging out.
 */
using System.Threading.Tasks;
using Xunit;

namespace DORVENEX.Tests.Jobs
{
    public class RegisterTests
    {
        [Fact]
        public async Task ReminderAndRegisterPagesOpenAndRegisteringLogsInByToken()
        {
            await using var phone = await Phone.Start();

            var screens = phone.Run("tap Anmelden", "tap Passwort vergessen", "screen", "close", "close",
                "tap Registrieren", "screen", "link 1", "link 1", "screen", "tab Mein Konto", "screen").Split("> screen\n");

            Assert.Contains("title: Passwort vergessen", screens[1]);
            Assert.Contains("/RemindPassword\n", screens[1]);
            Assert.Contains("title: Registrieren\nclose icon: ico_close_grey\nweb: ", screens[2]);
            Assert.Contains("/Register\n", screens[2]);
            // Following the registration page's links returns to the Start tab with no close icon
            // left.
            Assert.Contains("tabs: *Start*", screens[3]);
            Assert.DoesNotContain("close icon", screens[3]);
            Assert.Contains("Neukunde", screens[4]);
            Assert.Contains("Abmelden", screens[4]);
        }
    }
}
