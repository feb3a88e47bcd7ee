/*
 * Navigates asynchronously to an ApplicationsNavigationTarget.
 */
using System.Threading.Tasks;
using DORVENEX.Common.Navigation;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IApplicationsNavigationService
    {
        Task NavigateTo(ApplicationsNavigationTarget navigationTarget);
    }
}
