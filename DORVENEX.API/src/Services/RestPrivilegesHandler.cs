/*
 * Maps the customer status in an API response onto the privilege service's current privilege set.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.API.Services
{
    public class RestPrivilegesHandler : IRestPrivilegesHandler
    {
        private readonly IPrivilegeService _privilegeService;

        public RestPrivilegesHandler(IPrivilegeService privilegeService)
        {
            _privilegeService = privilegeService;
        }

        public void Handle(BaseApiModel apiModel)
        {
            if (apiModel != null && apiModel.CustomerStatus != null)
            {
                // The checks run in order: a failed status resets privileges to Default, an
                // ordering ban gives OrderingNotAllowed, and otherwise All applies. A null model
                // or a null status leaves privileges as they were.
                if (!apiModel.CustomerStatus.IsSuccess)
                    _privilegeService.Set(Privileges.Default);
                else if (!apiModel.CustomerStatus.IsDoOrderAllowed)
                    _privilegeService.Set(Privileges.OrderingNotAllowed);
                else
                    _privilegeService.Set(Privileges.All);
            }
        }
    }
}
