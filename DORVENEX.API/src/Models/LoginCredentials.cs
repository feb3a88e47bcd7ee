/*
 * Login response: access and refresh tokens and customer data, plus BaseApiModel's server and
 * customer statuses.
 */
using DORVENEX.API.Interfaces;

namespace DORVENEX.API.Models
{
    public class LoginCredentials : BaseApiModel
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public CustomerData CustomerData { get; set; }
    }
}
