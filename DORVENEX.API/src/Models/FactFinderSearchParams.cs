/*
 * Search endpoint settings that turn a phrase into a request URL.
 */
using System.Collections.Generic;
using DORVENEX.API.Helpers;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class FactFinderSearchParams
    {
        [JsonProperty("Endpoint")]
        public string Endpoint { get; set; }

        [JsonProperty("QueryParameters")]
        public Dictionary<string, string> DefaultQueryParameters { get; set; }

        public string GetFormattedUrl(string phase)
        {
            // Copies the defaults, or starts empty when they are null, so the configured map stays
            // unchanged; the initializer's Add throws if the defaults already hold a "query" key.
            var queryParameters = new Dictionary<string, string>(DefaultQueryParameters ?? new Dictionary<string, string>())
            {
                {"query", phase}
            };

            return $"{Endpoint}?{QueryStringHelper.ToQueryString(queryParameters)}";
        }
    }
}
