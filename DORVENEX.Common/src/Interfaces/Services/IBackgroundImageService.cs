/*
 * Syncs background images. It returns the image for an optional type, given a default image and a
 * callback for when the memory cache has loaded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using Xamarin.Forms;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IBackgroundImageService
    {
        Task<bool> SynchronizeImages(CancellationToken cancellationToken);

        ImageSource GetBackgroundImage(ImageType? imageType, string defaultBackgroundImage, Action onMemoryCacheLoadedCallback);
    }
}
