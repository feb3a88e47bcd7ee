namespace DORVENEX.Common.Interfaces.Services
{
    /// <summary>
    /// The web views' cookie store.
    /// </summary>
    public interface ICookieManager
    {
        void RemoveCookies(string url);
    }
}
