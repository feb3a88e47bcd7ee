/*
 * Static shop page links as strings; with no JsonProperty names, Json.NET matches JSON keys to the
 * property names, ignoring case when reading.
 */
using Newtonsoft.Json;

namespace DORVENEX.API.Models
{
	[JsonObject("staticurls")]
	public class DorvenexUrls
	{
        public string Register { get; set; }

        public string RemindPassword { get; set; }

        public string HomePage { get; set; }

        public string CalculatorInfo { get; set; }

        public string TermsAndConditions { get; set; }

        public string PrivacyPolicy { get; set; }

        public string Imprint { get; set; }
	    
	    public string Contact { get; set; }
	}
}
