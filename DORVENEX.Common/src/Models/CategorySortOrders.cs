using System.Collections.Generic;

namespace DORVENEX.Common.Models
{
    public class CategorySortOrders
    {
        public string Label { get; set; }

        /// <summary>
        /// The chosen entry of SortOrders; it starts at the shop's default.
        /// </summary>
        public int SortOrderIndex { get; set; }

        public List<CategorySortOrder> SortOrders { get; set; }
    }

    public class CategorySortOrder
    {
        public string Label { get; set; }

        public Dictionary<string, string> QueryParameters { get; set; }
    }
}
