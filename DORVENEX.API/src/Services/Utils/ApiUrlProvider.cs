/*
 * Builds shop API URLs by putting an action name into a fixed storefront path on a configurable
 * base address, and tests whether a URL names a given action.
 */
using System;
using DORVENEX.API.Interfaces.Utils;

namespace DORVENEX.API.Services.Utils
{
    public class ApiUrlProvider : IApiUrlProvider
    {
        private const string ViewActionParam = "ViewAction";
        private const string UrlTemplate = "{0}://{1}/epages/Dorvenex.sf?ObjectPath=/Shops/Dorvenex&ViewAction={2}";
        // The shop's address (scheme, host and port) can be set through this environment variable.
        private const string ShopAddressSetting = "DORVENEX_SHOP_URL";

        /// <summary>
        /// Read and parsed on each access, so a value the Uri constructor cannot parse throws here.
        /// </summary>
        private static Uri ShopAddress => new Uri(Environment.GetEnvironmentVariable(ShopAddressSetting) ?? "https://www.webshop.example");

        public string ApiHost => ShopAddress.Authority;

        public string GetUrl(string viewAction)
        {
            return string.Format(UrlTemplate, ShopAddress.Scheme, ApiHost, viewAction);
        }

        public bool IsAction(string url, string viewAction)
        {
            var actionName = $"{ViewActionParam}={viewAction}";
            // Needs ViewAction=name at the end or before &, so checking AppGetWishlist against a
            // URL ending ViewAction=AppGetWishlists gives false, not a prefix match.
            return url.EndsWith(actionName, StringComparison.Ordinal) || url.Contains($"{actionName}&");
        }
    }
}
