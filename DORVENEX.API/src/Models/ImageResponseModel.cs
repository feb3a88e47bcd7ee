/*
 * Image data: name, URL, base64 content, a modification stamp kept as text, and a modified flag.
 */
namespace DORVENEX.API.Models
{
	public class ImageResponseModel
	{
		public string ImageName { get; set; }
		public string ImageUrl { get; set; }
		public string ImageBase64 { get; set; }
        public string ModifiedOn { get; set; }
        public bool IsModified { get; set; }
	}
}
