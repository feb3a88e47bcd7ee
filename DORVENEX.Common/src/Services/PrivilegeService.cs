/*
 * Keeps the current privilege flags in a static field shared by every instance. It checks
 * requested flags against them and announces changes through an instance event and a
 * MessagingCenter message.
 */
using System;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    public class PrivilegeService : IPrivilegeService
    {
        public event EventHandler OnPrivilegesChanged;

        private static PrivilegeType _currentPrivileges = Privileges.Default;

        public bool Check(PrivilegeType privileges)
        {
            // All requested bits must be set. With current flags 0b011, asking for 0b001 gives
            // true and asking for 0b101 gives false.
            return (_currentPrivileges & privileges) == privileges;
        }

        public PrivilegeType GetCurrentPrivileges()
        {
            return _currentPrivileges;
        }

        public void Set(PrivilegeType privileges)
        {
            // Setting the same value again raises neither notification.
            if (_currentPrivileges != privileges)
            {
                _currentPrivileges = privileges;
                OnPrivilegesChanged?.Invoke(this, EventArgs.Empty);
                MessagingCenter.Send<IPrivilegeService, PrivilegeType>(this, "PrivilegesChanged", _currentPrivileges);
            }
        }
    }
}
