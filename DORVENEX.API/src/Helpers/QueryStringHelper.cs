/*
 * Builds, parses and appends URL query strings. FormatUrl encodes its pairs through ToQueryString,
 * and ParseQueryString reads the text after a '?' and also accepts HTML-escaped '&amp;'
 * separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace DORVENEX.API.Helpers
{
    public static class QueryStringHelper
    {
        public static string ToQueryString(IEnumerable<KeyValuePair<string, string>> parameters)
        {
            using (var content = new FormUrlEncodedContent(parameters))
            {
                // Encodes the pairs as form data and blocks on the read so the text comes back
                // synchronously.
                return content.ReadAsStringAsync().Result;
            }
        }

        public static IDictionary<string, string> ParseQueryString(string url)
        {
            url = url.Replace("&amp;", "&");
            int splitIndex = url.IndexOf("?", StringComparison.Ordinal);

            if (splitIndex >= 0)
            {
                url = url.Substring(splitIndex + 1);
            }

            // Keeps only pieces that split into exactly two parts, so 'flag' or 'a=b=c' are
            // dropped. For duplicate keys the first value wins, so 'a=1&b=2&a=3' gives a=1 and
            // b=2.
            var urlComponents = url.Split('&')
                .Select(o => o.Split('=').Select(Uri.UnescapeDataString).ToArray())
                .Where(items => items.Count() == 2);

            return urlComponents.GroupBy(pair => pair[0]).ToDictionary(group => group.Key, group => group.First()[1]);
        }

        public static string GetUrlAndPath(string url)
        {
            int splitIndex = url.IndexOf("?", StringComparison.Ordinal);
            if (splitIndex > 0)
                url = url.Substring(0, splitIndex);
            return url;
        }

        public static string FormatUrl(string url, IEnumerable<KeyValuePair<string, string>> queryParams)
        {
            if (queryParams == null)
                return url;

            if (!url.Contains("?"))
                url += "?";

            // Adds a separator unless the URL already ends in '?' or '&'. For example, 'a?x=1'
            // plus y=2 becomes 'a?x=1&y=2'.
            if (url[url.Length - 1] != '?' && url[url.Length - 1] != '&')
                url += "&";

            var query = ToQueryString(queryParams); 
            url += query;

            return url;
        }
    }
}
