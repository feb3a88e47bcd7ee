/*
 * Base contract for view models: the target and parameter they were opened with, whether they are
 * modal, appearing hooks and a Reload.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Navigation;

namespace DORVENEX.Common.Interfaces
{
    public interface IBaseViewModel
    {
        NavigationTarget NavigationTarget { get; set; }

        bool IsModal { get; set; }

        object ParameterObject { get; set; }

        ICommand CloseModal { get; }

        void OnAppearing();

        void OnDisappearing();

        Task Reload();
    }
}
