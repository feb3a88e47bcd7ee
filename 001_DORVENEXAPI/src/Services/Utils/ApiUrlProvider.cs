using System;
using DORVENEX.API.Interfaces.Utils;

namespace DORVENEX.API.Services.Utils
{
    public class ApiUrlProvider : IApiUrlProvider
    {
        private const string ViewActionParam = "ViewAction";
        private const string UrlTemplate = "https://{0}/epages/Dorvenex.sf?ObjectPath=/Shops/Dorvenex&ViewAction={1}";

        public string ApiHost => "www.webshop.example";

        public string GetUrl(string viewAction)
        {
            return string.Format(UrlTemplate, ApiHost, viewAction);
        }

        public bool IsAction(string url, string viewAction)
        {
            var actionName = $"{ViewActionParam}={viewAction}";
            return url.EndsWith(actionName, StringComparison.Ordinal) || url.Contains($"{actionName}&");
        }
    }
}
