/*
 * The response envelope shared by API models, a server status that sorts failure codes into
 * token-refresh and re-login cases, and a screen size value.
 */
using System.Collections.Generic;

namespace DORVENEX.API.Models
{
    public class BaseApiModel
    {
        public ServerStatus ServerStatus { get; set; }

        public CustomerStatus CustomerStatus { get; set; }
    }

    public class ServerStatus : BaseStatus
    {
        private static readonly List<string> AccessTokenExpiredErrorCodes = new List<string>
        {
            "SessionTimedOut",
            "SessionClosed",
            "SessionNotExists",
            "SessionNotDefined"
        };

        private static readonly List<string> LoginRequiredErrorCodes = new List<string>
        {
            "AccessTokenNotDefined",
            "AccessTokenNotExists",
            "SessionUserError",
            "RefreshTokenNotDefined",
            "RefreshTokenNotExists"
        };

        /// <summary>
        /// True only for a failed status whose code exactly matches a list entry, case-sensitively;
        /// e.g. IsSuccess false with "SessionTimedOut" gives true here and false from
        /// IsLoginRequired, as the two lists share no code, while a null or unknown code gives
        /// false from both.
        /// </summary>
        public bool IsNewAccessTokenRequired()
        {
            return !IsSuccess && AccessTokenExpiredErrorCodes.Contains(ErrorCode);
        }

        public bool IsLoginRequired()
        {
            return !IsSuccess && LoginRequiredErrorCodes.Contains(ErrorCode);
        }
    }

    public struct ScreenSize
    {
        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Chaining to this() zero-fills the struct before its auto-properties are assigned.
        /// </summary>
        public ScreenSize(int width, int height) : this()
        {
            Width = width;
            Height = height;
        }
    }
}
