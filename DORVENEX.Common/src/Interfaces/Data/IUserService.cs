/*
 * Holds the current user and login state. Calls that need a login run through EnsureAuth or an
 * IAuthCall, which pass an AuthCallData to the REST call and hand the data of its result to the
 * callback.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Data
{
    public interface IUserService
    {
        DorvenexUser CurrentUser { get; }

        bool IsLoggedIn { get; }

        IAuthCall<T> CreateAuthCall<T>();

        Task EnsureAuth(IAuthCall call);

        Task EnsureAuth<T>(Func<AuthCallData, Task<IRestResult<T>>> restApiCallFunction, Func<T, Task> callback);

        Task EnsureAuth(Func<Task> authAction);

        Task<bool> LoginByUrl(string url);

        Task Logout(bool logoutOnServer = true);

        Task UpdateCustomerData();
    }
}
