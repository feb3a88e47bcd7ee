/*
 * Contract for fetching a background image response for an image type and screen size, passing an
 * optional modified-on time.
 */
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using System;
using System.Threading.Tasks;

namespace DORVENEX.API.Interfaces
{
    public interface IRestBackgroundImagesService
    {
        Task<ImageResponseModel> GetImageResponseModel(ImageType imageType, ScreenSize screenSize, DateTime? modifiedOn);
    }
}
