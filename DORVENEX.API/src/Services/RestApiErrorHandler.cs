/*
 * Turns failed API calls into user-facing errors through the error service. HTTP status codes map
 * to an error page, and the status blocks in a response model map to error messages, with the
 * privilege service consulted for the ordering rule.
 */
using System.Net;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.API.Services
{
    public class RestApiErrorHandler : IRestApiErrorHandler
    {
        private readonly IErrorService _errorService;
        private readonly IPrivilegeService _privilegeService;

        public RestApiErrorHandler(IErrorService errorService, IPrivilegeService privilegeService)
        {
            _errorService = errorService;
            _privilegeService = privilegeService;
        }

        public Task ShowError(ErrorType errorType)
        {
            return _errorService.ShowErrorPage(errorType);
        }

        public Task Handle(HttpStatusCode statusCode)
        {
            var errorType = ErrorType.General;

            int statusCodeValue = (int)statusCode;
            // Integer division picks out the status class, so 503 / 100 = 5 gives a server error,
            // while 404 falls back to General.
            if (statusCodeValue / 100 == 5) // server errors
                errorType = ErrorType.Server;

            return _errorService.ShowErrorPage(errorType);
        }

        public Task Handle(BaseApiModel apiModel)
        {
            if (apiModel != null)
            {
                if (apiModel.ServerStatus != null && !apiModel.ServerStatus.IsSuccess)
                {
                    // Login and token-refresh states show nothing and complete with false.
                    if (apiModel.ServerStatus.IsLoginRequired() || apiModel.ServerStatus.IsNewAccessTokenRequired())
                        return Task.FromResult(false);

                    return _errorService.ShowErrorMessage(apiModel.ServerStatus.ErrorMessage, false);
                }

                if (apiModel.CustomerStatus != null)
                {
                    if (!apiModel.CustomerStatus.IsSuccess)
                        return _errorService.ShowErrorMessage(apiModel.CustomerStatus.ErrorMessage, false);

                    // Also reports an error when the customer may not order but the basket
                    // privilege is still granted.
                    if (!apiModel.CustomerStatus.IsDoOrderAllowed && _privilegeService.Check(PrivilegeType.Basket))
                        return _errorService.ShowErrorMessage(apiModel.CustomerStatus.ErrorMessage, false);
                }
            }

            // A null model, or a model with no failing status, completes with true.
            return Task.FromResult(true);
        }
    }
}
