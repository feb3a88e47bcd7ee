/*
 * Generic HTTP helper contract: Get and Post deserialize into a typed RestResult, while Save and
 * Delete return an untyped RestResult.
 */
using DORVENEX.API.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces.Utils {
    public interface IRestService {
        /// <summary>
        /// The optional arguments default to no query parameters, no locale, and no access token.
        /// </summary>
        Task<RestResult<T>> Get<T>(string url, Dictionary<string, string> queryParams = null, bool addLocale = false, string accessToken = null);
        Task<RestResult> Save(string url, IDictionary<string, object> data, string accessToken = null, bool isNew = false);
        Task<RestResult> Delete(string url, Dictionary<string, string> queryParams = null, string accessToken = null);
        /// <summary>
        /// Unlike Save, the data argument is optional here and defaults to null.
        /// </summary>
        Task<RestResult<TResult>> Post<TResult>(string url, IDictionary<string, object> data = null, bool addLocale = false, string accessToken = null);
    }
}
