/*
 * Runs a command only when it is not null and its CanExecute accepts the same parameter; otherwise
 * nothing happens.
 */
using System.Windows.Input;

namespace DORVENEX.Common.Utils.Extensions
{
    public static class CommandExtension
    {
        public static void ExecuteIfPossible(this ICommand command, object parameter = null)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
