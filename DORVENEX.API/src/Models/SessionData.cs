/*
 * Three session strings, SessionID, UserGUID and UrlSecureToken, with no logic.
 */
namespace DORVENEX.API.Models
{
    public class SessionData
    {
		public string SessionID { get; set; }
		public string UserGUID { get; set; }
		public string UrlSecureToken { get; set; }
    }
}
