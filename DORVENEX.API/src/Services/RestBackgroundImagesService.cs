/*
 * Requests a background image description for an image type and screen size, and sends the
 * caller's last-modified time along with the request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Interfaces.Utils;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Helpers;

namespace DORVENEX.API.Services
{
    public class RestBackgroundImagesService : IRestBackgroundImagesService
    {
        private readonly IRestService _restService;
        private readonly IApiUrlProvider _apiUrlProvider;

        internal const string GetImageAction = "AppGetImage";

        public RestBackgroundImagesService(IRestService restService, IApiUrlProvider apiUrlProvider)
        {
            _restService = restService;
            _apiUrlProvider = apiUrlProvider;
        }

        public async Task<ImageResponseModel> GetImageResponseModel(ImageType imageType, ScreenSize screenSize, DateTime? modifiedOn)
        {
            // All values are sent as strings: the enum member name, the height and width via
            // ToString, and modifiedOn as formatted by DorvenexDateTimeHelper, which also receives
            // a null time when none is given.
            var data = new Dictionary<string, object>()
            {
                { "image", imageType.ToString() },
                { "screenHeight", screenSize.Height.ToString()},
                { "screenWidth", screenSize.Width.ToString()},
                { "modifiedOn", DorvenexDateTimeHelper.ToString(modifiedOn)},
            };

            var url = _apiUrlProvider.GetUrl(GetImageAction);
            var response = await _restService.Post<ImageResponseModel>(url, data, false, null);

            // A failed request yields null. No access token is sent.
            if (response.Success)
                return response.Data;

            return null;
        }
    }
}
