/*
 * Moves between pages by target or by URL, opens and closes modals, goes back or reloads the
 * previous page. Resolve returns the page for a target, a parameter and a modal flag.
 */
using System.Threading.Tasks;
using DORVENEX.Common.Navigation;
using Xamarin.Forms;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface INavigationService
    {
        Task NavigateTo(NavigationTarget target, object parameter = null);

        Task NavigateToModal(NavigationTarget target, object parameter = null);

        Task NavigateTo(string url);

        Task CloseModal(bool animated = true);

        Task GoBack();

        Task ReloadPreviousPage();

        Page Resolve(NavigationTarget target, object parameter, bool modal);
    }
}
