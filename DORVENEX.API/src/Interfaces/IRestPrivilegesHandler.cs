/*
 * Contract for a synchronous handler that inspects a returned API model.
 */
using DORVENEX.API.Models;

namespace DORVENEX.API.Interfaces {
    public interface IRestPrivilegesHandler {
        void Handle(BaseApiModel apiModel);
    }
}
