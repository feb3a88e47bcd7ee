/*
 * Holds the current permission flags: Set replaces them, Check takes flags to test, and
 * OnPrivilegesChanged announces changes.
 */
using System;
using DORVENEX.Base.Enums;

namespace DORVENEX.Base.Interfaces
{
    public interface IPrivilegeService
    {
        void Set(PrivilegeType privileges);
        bool Check(PrivilegeType privileges);
        PrivilegeType GetCurrentPrivileges();
        event EventHandler OnPrivilegesChanged;
    }
}
