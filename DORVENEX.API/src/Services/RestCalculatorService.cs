/*
 * Provides calculator data. The configuration is loaded through the memory cache under its own
 * key, while event calculations are posted directly on each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;

namespace DORVENEX.API.Services
{
    public class RestCalculatorService : IRestCalculatorService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;
        private readonly IMemoryCacheService _memoryCacheService;

        internal const string GetCalculatorConfigurationAction = "AppGetCalculatorConfiguration";
        internal const string CalculateEventAction = "AppCalculateEvent";

        public RestCalculatorService(IRestService restService, IApiUrlProvider apiUrlProvider, IMemoryCacheService memoryCacheService)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
            _memoryCacheService = memoryCacheService;
        }

        public async Task<CalculatorConfiguration> GetCalculatorConfiguration()
        {
            // Serves as the loader for the CalculatorConfiguration key: a parameterless GET
            // without an access token that yields null when it fails.
            return await _memoryCacheService.Retrieve(MemoryCacheKey.CalculatorConfiguration, async () =>
            {
                var url = _apiUrlProvider.GetUrl(GetCalculatorConfigurationAction);
                var response = await _restService.Get<CalculatorConfiguration>(url, null, true, null);

                if (response.Success)
                    return response.Data;

                return null;
            });
        }

        /// <summary>
        /// Sends the event id and the head count, the latter under the form key 'numberOfPersons'.
        /// It returns the product list from the response, or null on failure, and the result is not
        /// cached.
        /// </summary>
        public async Task<CalculatorProduct[]> CalculateEvent(long eventId, int numberOfPeople)
        {
            var data = new Dictionary<string, object>
            {
                { "eventId", eventId},
                { "numberOfPersons", numberOfPeople},
            };

            var url = _apiUrlProvider.GetUrl(CalculateEventAction);
            var response = await _restService.Post<CalculatorProduct[]>(url, data, true, null);

            if (response.Success)
                return response.Data;

            return null;
        }
    }
}
