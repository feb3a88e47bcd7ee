/*
 * Non-generic command that adapts four delegate shapes onto the object-typed generic base:
 * parameterless or taking object, synchronous or returning Task. The privilege service and
 * PrivilegeType are passed through unchanged. The parameterless forms wrap canExecute in a lambda
 * that ignores the command parameter and yields true when canExecute is null.
 */
using System.Threading.Tasks;
using System;
using DORVENEX.Base.Interfaces;
using DORVENEX.Base.Enums;

namespace DORVENEX.Common.Utils
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        #region Constructors

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None) : base(execute, canExecute, privilegeService, executeOnPrivilege)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(
            Action execute,
            Func<bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
            : base(
                execute,
                (x) => canExecute?.Invoke() ?? true, privilegeService, executeOnPrivilege)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="executeAsync">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(
            Func<Task> executeAsync,
            Func<bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
            : base(
                (x) => executeAsync.Invoke(),
                (x) => canExecute?.Invoke() ?? true, privilegeService, executeOnPrivilege)
        {
        }

        /// <summary>
        /// Unlike the parameterless overloads, canExecute is passed to the base as is, so a null
        /// predicate stays null and the base's own default applies. The wrapper lambda forwards the
        /// command parameter to executeAsync.
        /// </summary>
        public RelayCommand(
            Func<object, Task> executeAsync,
            Func<object, bool> canExecute = null, IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
            : base(
                (x) => executeAsync.Invoke(x),
                canExecute, privilegeService, executeOnPrivilege)
        {
        }

        #endregion
    }
}
