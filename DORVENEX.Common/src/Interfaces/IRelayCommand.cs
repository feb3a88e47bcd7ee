/*
 * An ICommand whose CanExecuteChanged can be raised on demand.
 */
using System.Windows.Input;

namespace DORVENEX.Common.Interfaces
{
    public interface IRelayCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
