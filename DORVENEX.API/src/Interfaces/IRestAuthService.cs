/*
 * Authentication contract: log in with a name and password or with a login token, get a new string
 * from a refresh token, and log out or read session data by access token.
 */
using System.Threading.Tasks;
using DORVENEX.API.Models;

namespace DORVENEX.API.Interfaces {
    public interface IRestAuthService {
        Task<LoginCredentials> Login(string name, string password);
        Task<LoginCredentials> Login(string loginToken);
        Task Logout(string accessToken);
        Task<string> Refresh(string refreshToken);
        Task<SessionData> GetSessionData(string accessToken);
    }
}
