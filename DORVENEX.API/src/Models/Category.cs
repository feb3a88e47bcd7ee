/*
 * A category tree node read from JSON, where each lower-camel-case key fills one property, with
 * "type" landing in CategoryType, and SubCategories nests further nodes to any depth.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
    public class Category
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string CategoryType { get; set; }

        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("objectId")]
        public long ObjectId { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("sfUrl")]
        public string SfUrl { get; set; }

        /// <summary>
        /// Null when the JSON has no subCategories key, so a tree walk must check it before
        /// recursing.
        /// </summary>
        [JsonProperty("subCategories")]
        public List<Category> SubCategories { get; set; }
    }
}
