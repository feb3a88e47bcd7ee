/*
 * Contract for getting a background image for an optional ImageType, with a default image string
 * and a callback for memory cache loading.
 */
using DORVENEX.Base.Enums;
using System;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public interface IBaseBackgroundImageViewModel
    {
        ImageSource GetBackgroundImage(ImageType? imageType, string defaultBackgroundImage, Action onMemoryCacheLoadedCallback);
    }
}
