/*
 * Transport outcome of a REST call as RestService fills it, with typed Data in the generic form.
 */
namespace DORVENEX.API.Models
{
    public class RestResult
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Stays 0 when no request was sent, as when no connection is available.
        /// </summary>
        public int StatusCode { get; set; }
    }

    public class RestResult<T> : RestResult
    {
        public T Data { get; set; }
    }
}
