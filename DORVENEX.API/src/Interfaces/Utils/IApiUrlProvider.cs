/*
 * Contract for the API host, for building an action's URL, and for testing a URL against an
 * action.
 */
namespace DORVENEX.API.Interfaces.Utils {
    public interface IApiUrlProvider {
        string ApiHost { get; }
        string GetUrl(string viewAction);
        bool IsAction(string url, string viewAction);
    }
}
