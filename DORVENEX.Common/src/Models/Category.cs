namespace DORVENEX.Common.Models
{
    public class Category
    {
        public long ObjectId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The shop page listing the category's products.
        /// </summary>
        public string Url { get; set; }

        public bool IsLeaf { get; set; }
    }
}
