/*
 * Sends the app's HTTP requests. Get, Post, Save and Delete merge the locale and access token into
 * the query map or JSON body, then hand a request delegate to PerformRestRequest, which checks
 * connectivity, runs the delegate on a new HttpClient with JSON headers and fills a RestResult.
 * Successful bodies are deserialized and passed to the error and privileges handlers; other
 * statuses go to the error handler by code. Failures surface through IRestApiErrorHandler and an
 * unsuccessful result rather than as exceptions.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DORVENEX.API.Helpers;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DORVENEX.API.Services.Utils
{
    public class RestService : IRestService
    {
        private const string LocaleField = "locale";
        private const string AccessTokenField = "accessToken";

        private readonly IRestApiErrorHandler _restApiErrorHandler;
        private readonly IRestPrivilegesHandler _restPrivilegesHandler;
        private readonly IConnectivityService _connectivityService;
        private readonly ILocaleService _localeService;

        public RestService(IRestApiErrorHandler restApiErrorHandler, IRestPrivilegesHandler restPrivilegesHandler, IConnectivityService connectivityService, ILocaleService localeService)
        {
            _restApiErrorHandler = restApiErrorHandler;
            _restPrivilegesHandler = restPrivilegesHandler;
            _connectivityService = connectivityService;
            _localeService = localeService;
        }

        public Task<RestResult> Delete(string url, Dictionary<string, string> queryParams = null, string accessToken = null)
        {
            if (accessToken != null)
            {
                // A map passed in is changed in place, and Add throws if it already holds
                // accessToken.
                queryParams = queryParams ?? new Dictionary<string, string>();

                queryParams.Add(AccessTokenField, accessToken);
            }
            

            url = QueryStringHelper.FormatUrl(url, queryParams);

            return PerformRestRequest(httpClient => httpClient.DeleteAsync(new Uri(url)));
        }

        public Task<RestResult<T>> Get<T>(string url, Dictionary<string, string> queryParams = null, bool addLocale = false, string accessToken = null)
        {
            // The map is created only when something must be added; a caller's map is extended in
            // place, so one that already holds locale or accessToken makes Add throw.
            if (addLocale || accessToken != null)
            {
                queryParams = queryParams ?? new Dictionary<string, string>();
                if (addLocale)
                {
                    queryParams.Add(LocaleField, _localeService.GetFormattedCode());
                }
                if (accessToken != null)
                {
                    queryParams.Add(AccessTokenField, accessToken);
                }
            }

            url = QueryStringHelper.FormatUrl(url, queryParams);

            return PerformRestRequest<T>(httpClient => httpClient.GetAsync(new Uri(url)));
        }

        /// <summary>
        /// isNew picks POST, otherwise PUT; the token goes into the body map in place and no locale
        /// is added.
        /// </summary>
        public Task<RestResult> Save(string url, IDictionary<string, object> data, string accessToken = null, bool isNew = false)
        {
            if (accessToken != null)
            {
                data.Add(AccessTokenField, accessToken);
            }

            return PerformRestRequest(httpClient =>
            {
                var uri = new Uri(url);
                var content = GetRequestContent(data);
                return !isNew ? httpClient.PutAsync(uri, content) : httpClient.PostAsync(uri, content);
            });
        }

        public Task<RestResult<TResult>> Post<TResult>(string url, IDictionary<string, object> data = null, bool addLocale = false, string accessToken = null)
        {
            // Locale and token become extra JSON properties beside the caller's entries; with
            // neither and a null map, the body serializes as JSON null.
            if (addLocale || accessToken != null)
            {
                data = data ?? new Dictionary<string, object>();
                if (addLocale)
                {
                    data.Add(LocaleField, _localeService.GetFormattedCode());
                }
                if (accessToken != null)
                {
                    data.Add(AccessTokenField, accessToken);
                }
            }

            // The Uri and content are built only when PerformRestRequest runs this delegate inside
            // its try, so an unparsable URL is reported as a general error.
            return PerformRestRequest<TResult>(httpClient =>
            {
                var uri = new Uri(url);
                var content = GetRequestContent(data);
                return httpClient.PostAsync(uri, content);
            });
        }

        private async Task<RestResult> PerformRestRequest(Func<HttpClient, Task<HttpResponseMessage>> action)
        {
            // Reuses the generic path with object as the data type; RestResult<object> is a
            // RestResult, so callers see only success, message and status code.
            return await PerformRestRequest<object>(action);
        }

        private async Task<RestResult<T>> PerformRestRequest<T>(Func<HttpClient, Task<HttpResponseMessage>> action)
        {
            var result = new RestResult<T>();
            try
            {
                if (!_connectivityService.IsAnyConnectionAvailable())
                {
                    // Nothing is sent: the result returns with Success false and StatusCode 0.
                    await _restApiErrorHandler.ShowError(ErrorType.Connection);
                    return result;
                }

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");

                    var response = await action(client);

                    if (response.IsSuccessStatusCode)
                    {
                        result.Success = true;
                        var content = await response.Content.ReadAsStringAsync();

                        result.Data = GetResult<T>(content);
                        await HandleStatusResult(result.Data);
                    }
                    else
                    {
                        result.Success = false;
                        // Non-2xx: the reason phrase becomes the message and Data stays default.
                        result.Message = response.ReasonPhrase;
                        await HandleErrorResult(response.StatusCode);
                    }
                    result.StatusCode = (int)response.StatusCode;
                    return result;
                }
            }
            catch
            {
                // Reached by any exception in sending, reading, deserializing or handling; the
                // same result object returns with whatever fields were set before the throw.
                await _restApiErrorHandler.ShowError(ErrorType.General);
                return result;
            }
        }

        private StringContent GetRequestContent(object data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        private T GetResult<T>(string content)
        {
            // A null body gives default(T); malformed JSON throws, which the caller's catch turns
            // into a general error.
            if (content != null)
            {
                return JsonConvert.DeserializeObject<T>(content);
            }
            return default(T);
        }

        private Task HandleErrorResult(HttpStatusCode statusCode)
        {
            return _restApiErrorHandler.Handle(statusCode);
        }

        private async Task HandleStatusResult<T>(T data)
        {
            // Types not derived from BaseApiModel, such as plain dictionaries, reach both handlers
            // as null; the error handler finishes before the privileges handler runs.
            var apiModel = data as BaseApiModel;

            await _restApiErrorHandler.Handle(apiModel);
            _restPrivilegesHandler.Handle(apiModel);
        }
    }
}
