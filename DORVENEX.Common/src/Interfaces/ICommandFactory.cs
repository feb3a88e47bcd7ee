/*
 * Builds IRelayCommands from sync or async delegates that take no parameter, an untyped object or
 * a typed T. Each overload has an optional canExecute and a PrivilegeType that defaults to None.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;

namespace DORVENEX.Common.Interfaces
{
    public interface ICommandFactory
    {
        IRelayCommand Create(Action execute, Func<bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        IRelayCommand Create(Action<object> execute, Func<object, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        IRelayCommand Create(Func<Task> executeAsync, Func<bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        IRelayCommand Create(Func<object, Task> executeAsync, Func<object, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        /// <summary>
        /// The action takes no argument; only canExecute receives the typed parameter.
        /// </summary>
        IRelayCommand Create<T>(Action execute, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        IRelayCommand Create<T>(Action<T> execute, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);

        IRelayCommand Create<T>(Func<T, Task> executeAsync, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None);
    }
}
