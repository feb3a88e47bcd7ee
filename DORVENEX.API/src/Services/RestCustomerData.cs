/*
 * Fetches the current customer's data using the caller's access token.
 */
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;

namespace DORVENEX.API.Services
{
    public class RestCustomerData : IRestCustomerData
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        internal const string GetCustomerDataAction = "AppCustomerData";

        public RestCustomerData(IRestService restService, IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        public async Task<IRestResult<CustomerData>> GetCustomerData(string accessToken)
        {
            var url = _apiUrlProvider.GetUrl(GetCustomerDataAction);
            var response = await _restService.Post<CustomerDataApiModel>(url, null, true, accessToken);

            // Returns Data without checking Success, so the result is whatever the REST layer
            // placed in Data, even when the call failed.
            return response.Data;
        }
    }
}
