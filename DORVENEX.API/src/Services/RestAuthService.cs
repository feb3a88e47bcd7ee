/*
 * Wraps the authentication endpoints: login by name and password or by login token, logout,
 * access-token refresh and session lookup. Both public Login overloads only build form data and
 * funnel into the private Login, which posts to the login action. Every call here passes no access
 * token as the last argument except GetSessionData, which sends the caller's token with a GET.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;

namespace DORVENEX.API.Services
{
    public class RestAuthService : IRestAuthService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        internal const string LoginAction = "AppLogin";
        internal const string LogoutAction = "AppLogout";
        internal const string RefreshTokenAction = "AppRefreshAccessToken";
        internal const string GetSessionDataAction = "AppGetSessionData";

        public RestAuthService(IRestService restService,
                                IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        public Task<LoginCredentials> Login(string name, string password)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "loginName", name },
                { "password", password },
            };
            return Login(data);
        }

        public Task<LoginCredentials> Login(string loginToken)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "loginToken", loginToken },
            };
            return Login(data);
        }
        /// <summary>
        /// Sends the token in the form data rather than as the call's access token. The response is
        /// discarded, so a failed logout is not reported to the caller.
        /// </summary>
        public async Task Logout(string accessToken)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "AccessToken", accessToken },

            };

            var action = _apiUrlProvider.GetUrl(LogoutAction);
            await _restService.Post<object>(action, data, false, null);
        }

        /// <summary>
        /// Returns only the new access token from the returned credentials. A failed request or an
        /// empty body gives null.
        /// </summary>
        public async Task<string> Refresh(string refreshToken)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "RefreshToken", refreshToken },

            };

            var action = _apiUrlProvider.GetUrl(RefreshTokenAction);
            var response = await _restService.Post<LoginCredentials>(action, data, false, null);

            if (response.Success)
                return response.Data?.AccessToken;

            return null;
        }

        public async Task<SessionData> GetSessionData(string accessToken)
        {
            var action = _apiUrlProvider.GetUrl(GetSessionDataAction);
            var response = await _restService.Get<SessionData>(action, null, false, accessToken);

            if (response.Success)
                return response.Data;

            return null;
        }

        /// <summary>
        /// Shared by both Login overloads; returns the full credentials on success and null
        /// otherwise.
        /// </summary>
        private async Task<LoginCredentials> Login(Dictionary<string, object> data)
        {
	        var action = _apiUrlProvider.GetUrl(LoginAction);
	        var response = await _restService.Post<LoginCredentials>(action, data, false, null);

	        if (response.Success)
		        return response.Data;

	        return null;
        }
    }
}
