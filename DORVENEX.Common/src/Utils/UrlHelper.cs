/*
 * Classifies URLs by plain substring or suffix tests, and edits query strings through
 * QueryStringHelper. All checks are case-sensitive except the .pdf suffix, and every check throws
 * NullReferenceException on a null url.
 */
using System;
using System.Collections.Generic;
using DORVENEX.API.Helpers;

namespace DORVENEX.Common.Utils
{
    public static class UrlHelper
    {
        public const string LoginTokenQueryParam = "loginToken";
        public const string TextInfoKeyQueryParam = "TextInfoKey";

        private const string ProductsUrlPart = "/Products/";
        private const string PdfExtensionUrlPart = ".pdf";
        private const string FailedPaymentUrlPart = "ViewAction=ViewDorvenexAppRedirectBasket";
        private const string LoginWithTokenUrlPart1 = "ViewAction=ViewDorvenexAppRedirectLogin";
        private const string TimeSpanUrlParamName = "refreshTimeSpan";
        private const string IsRedirectParam = "IsRedirect=true";

        public static bool IsPdfUrl(string url)
        {
            return url.EndsWith(PdfExtensionUrlPart, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsProductUrl(string url)
        {
            // A products path that ends in .pdf counts as a PDF, not as a product page.
            return url.Contains(ProductsUrlPart) && !IsPdfUrl(url);
        }

        public static bool IsRedirect(string url)
        {
            return url.Contains(IsRedirectParam);
        }

        public static bool IsEndOfBasketCheckoutUrl(this string url)
        {
            return url.Contains(FailedPaymentUrlPart);
        }

        public static bool IsLoginWithTokenUrl(string url)
        {
            // Both the redirect marker and the token parameter name must appear; the token value
            // itself is not checked.
            return url.Contains(LoginWithTokenUrlPart1) && url.Contains(LoginTokenQueryParam);
        }

        public static string AddTimeStamp(string url, DateTime date)
        {
            var simpleUrl = QueryStringHelper.GetUrlAndPath(url);

            var parameters = QueryStringHelper.ParseQueryString(url) ?? new Dictionary<string, string>();

            // Any existing refreshTimeSpan entry is replaced, so repeated calls leave one
            // parameter holding the latest date.Ticks as a decimal string, rebuilt onto simpleUrl
            // by FormatUrl.
            if (parameters.ContainsKey(TimeSpanUrlParamName))
            {
                parameters.Remove(TimeSpanUrlParamName);
            }

            parameters.Add(TimeSpanUrlParamName, date.Ticks.ToString());

            return QueryStringHelper.FormatUrl(simpleUrl, parameters);
        }

        public static string GetQueryStringValue(string url, string parameterName)
        {
            var parameters = QueryStringHelper.ParseQueryString(url);

            // Returns null both when the query cannot be parsed and when the name is absent.
            if (parameters == null || !parameters.ContainsKey(parameterName))
            {
                return null;
            }

            return parameters[parameterName];
        }
    }
}
