/*
 * Maps an application navigation target to an external address and asks the platform to open it.
 * Only one target is handled, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    public class ApplicationsNavigationService : IApplicationsNavigationService
    {
        public Task NavigateTo(ApplicationsNavigationTarget navigationTarget)
        {
            switch (navigationTarget)
            {
                case ApplicationsNavigationTarget.Youtube:
                    Device.OpenUri(new Uri("https://www.youtube.com/user/examplechannel"));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(navigationTarget), navigationTarget, null);
            }

            // Device.OpenUri returns right away, so the method has nothing to await and returns a
            // task that has already finished.
            return Task.FromResult(true);
        }
    }
}
