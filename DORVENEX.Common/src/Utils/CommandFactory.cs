/*
 * Central place that builds IRelayCommand instances. Every Create overload forwards its delegates
 * to RelayCommand or RelayCommand<T>, and attaches a privilege service only when a PrivilegeType
 * other than None is requested. View models reach the factory through the static Instance, which
 * is resolved from the container once and then reused.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;

namespace DORVENEX.Common.Utils
{
    public class CommandFactory : ICommandFactory
    {
        static ICommandFactory _instance;

        /// <summary>
        /// The first access resolves ICommandFactory from ContainerRegistration, so the container
        /// must be set up before any view model reads Instance. If resolution returns null, later
        /// accesses try again.
        /// </summary>
        public static ICommandFactory Instance
        {
            get {
                if(_instance == null)
                {
                    _instance = ContainerRegistration.Resolve<ICommandFactory>();
                }

                return _instance;
            }
        }

        public IRelayCommand Create(Action execute, Func<bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand(execute, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        public IRelayCommand Create(Action<object> execute, Func<object, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand(execute, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        public IRelayCommand Create(Func<Task> executeAsync, Func<bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand(executeAsync, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        public IRelayCommand Create(Func<object, Task> executeAsync, Func<object, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand(executeAsync, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        /// <summary>
        /// The execute action takes no argument, while canExecute receives the parameter typed as
        /// T.
        /// </summary>
        public IRelayCommand Create<T>(Action execute, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand<T>(execute, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        public IRelayCommand Create<T>(Action<T> execute, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand<T>(execute, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        public IRelayCommand Create<T>(Func<T, Task> executeAsync, Func<T, bool> canExecute = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            return new RelayCommand<T>(executeAsync, canExecute, GetPrivilegeService(executeOnPrivilege), executeOnPrivilege);
        }

        /// <summary>
        /// For None this returns null without touching the container. Ordinary commands therefore
        /// never resolve IPrivilegeService and never subscribe to its change event.
        /// </summary>
        IPrivilegeService GetPrivilegeService(PrivilegeType executeOnPrivilege)
        {
            return executeOnPrivilege == PrivilegeType.None ? null : ContainerRegistration.Resolve<IPrivilegeService>();
        }
    }
}
