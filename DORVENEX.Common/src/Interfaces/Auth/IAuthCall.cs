using System;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;

namespace DORVENEX.Common.Interfaces.Auth
{
    /// <summary>
    /// A call that needs a logged-in user: Do runs it, logging in first where needed.
    /// </summary>
    public interface IAuthCall
    {
        Task<bool> Login(string login, string password);

        Task Do();
    }

    public interface IAuthCall<T> : IAuthCall
    {
        Func<AuthCallData, Task<IRestResult<T>>> RestApiMethodNeededAuthentication { get; set; }

        Func<T, Task> Callback { get; set; }
    }

    public class AuthCallData
    {
        public string AccessCode { get; set; }
    }
}
