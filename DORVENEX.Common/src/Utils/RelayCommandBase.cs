/*
 * Base for commands that can be gated by a privilege. It keeps an optional privilege service and
 * the required PrivilegeType, and evaluates them in CanExecuteOnPrivilege. While the owning page
 * is shown, it stays subscribed to the service's OnPrivilegesChanged event. Subclasses react by
 * overriding OnPrivilegesChanged, which is also called once on every attach.
 */
using System;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;

namespace DORVENEX.Common.Utils
{
    public abstract class RelayCommandBase : IAppearanceListener
    {
        private readonly IPrivilegeService _privilegeService;
        private readonly PrivilegeType _executeOnPrivilege;

        protected RelayCommandBase(IPrivilegeService privilegeService = null, PrivilegeType executeOnPrivilege = PrivilegeType.None)
        {
            _privilegeService = privilegeService;
            _executeOnPrivilege = executeOnPrivilege;

            // This runs in the base constructor, so an OnPrivilegesChanged override is called
            // before the derived constructor body has run.
            AttachEvents();
        }

        protected bool IsExecuting { get; set; }

        protected PrivilegeType ExecuteOnPrivilege {  get { return _executeOnPrivilege; } }

        protected bool CanExecuteOnPrivilege
        {
            get 
            {
                // True when there is no service or the type is PrivilegeType.None, so only
                // commands built with both ever consult Check.
                return _privilegeService == null || _executeOnPrivilege == PrivilegeType.None || _privilegeService.Check(_executeOnPrivilege);
            }
        }

        public void AppearingChanged(bool appeared)
        {
            OnAppearingChanged(appeared);
        }

        protected virtual void OnAppearingChanged(bool appeared)
        {
            if (appeared)
            {
                AttachEvents();
            }
            else
            {
                DetachEvents();
            }
        }

        protected virtual void OnPrivilegesChanged(object sender, EventArgs e)
        {
        }

        private void AttachEvents()
        {
            if (_privilegeService != null)
            {
                // Removing first keeps repeated appear events from adding the handler twice;
                // removing a handler that is not subscribed does nothing.
                DetachEvents();

                _privilegeService.OnPrivilegesChanged += OnPrivilegesChanged;
                OnPrivilegesChanged(this, EventArgs.Empty);
            }
        }

        private void DetachEvents()
        {
            if (_privilegeService != null)
            {
                _privilegeService.OnPrivilegesChanged -= OnPrivilegesChanged;
            }
        }
    }
}
