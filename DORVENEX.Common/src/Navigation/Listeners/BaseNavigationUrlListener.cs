using System.Text.RegularExpressions;
using DORVENEX.Common.Enums;

namespace DORVENEX.Common.Navigation.Listeners
{
    /// <summary>
    /// Turns an app URL into a navigation: the target page, the tab it belongs to, and the
    /// parameter its view model takes. UrlPattern is the pattern the URL matched; its first group
    /// is the fixed part, and the parts after it are counted from 1.
    /// </summary>
    public abstract class BaseNavigationUrlListener
    {
        public abstract NavigationTarget Target { get; }

        public virtual TabType Tab => TabType.None;

        public virtual bool IsRootPage => false;

        public virtual bool DisplayModal => false;

        public string UrlPattern { get; set; }

        public virtual object CreateParameter(string url)
        {
            return null;
        }

        protected string GetUrlPart(string url, int position)
        {
            return Regex.Match(url, UrlPattern).Groups[position + 1].Value;
        }

        protected long GetUrlParamId(string url, int position)
        {
            long.TryParse(GetUrlPart(url, position), out long id);
            return id;
        }
    }
}
