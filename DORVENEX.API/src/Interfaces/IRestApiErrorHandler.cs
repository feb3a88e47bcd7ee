/*
 * Contract for reacting to failures, given an error kind, a returned API model, or an HTTP status
 * code.
 */
using System.Net;
using System.Threading.Tasks;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;

namespace DORVENEX.API.Interfaces {
    public interface IRestApiErrorHandler {
        Task ShowError(ErrorType errorType);
        Task Handle(BaseApiModel apiModel);
        Task Handle(HttpStatusCode statusCode);
    }
}
