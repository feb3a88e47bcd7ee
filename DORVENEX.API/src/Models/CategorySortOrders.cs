/*
 * Sort choices for a category listing: a label, a default index and entries that each pair a label
 * with query-string key/value pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
	public class CategorySortOrders
	{
		[JsonProperty("Label")]
		public string Label { get; set; }

		/// <summary>
		/// Not checked against the length of SortOrders here, so any index from the JSON is taken
		/// as is.
		/// </summary>
		[JsonProperty("DefaultSortOrderIndex")]
		public int DefaultSortOrderIndex { get; set; }

		[JsonProperty("SortOrders")]
		public List<CategorySortOrder> SortOrders { get; set; }
	}

	public class CategorySortOrder
	{
		[JsonProperty("Label")]
		public string Label { get; set; }

		[JsonProperty("QueryParameters")]
		public Dictionary<string, string> QueryParameters { get; set; }
	}
}
