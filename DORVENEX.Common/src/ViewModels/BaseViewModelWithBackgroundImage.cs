/*
 * Adds background image lookup to the base view model. It hands the image type, default image and
 * memory-cache callback straight to the injected IBackgroundImageService and returns its
 * ImageSource.
 */
using DORVENEX.Base.Enums;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using System;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public abstract class BaseViewModelWithBackgroundImage<TParam> : BaseViewModel<TParam>, IBaseBackgroundImageViewModel
    {
        private readonly IBackgroundImageService _backgroundImageService;

        protected BaseViewModelWithBackgroundImage(INavigationService navigationService, IBackgroundImageService backgroundImageService) : base(navigationService)
        {
            _backgroundImageService = backgroundImageService;
        }

        /// <summary>
        /// A null imageType is passed through unchanged, and the callback is not invoked here.
        /// </summary>
        public ImageSource GetBackgroundImage(ImageType? imageType, string defaultBackgroundImage, Action onMemoryCacheLoadedCallback)
        {
            return _backgroundImageService.GetBackgroundImage(imageType, defaultBackgroundImage, onMemoryCacheLoadedCallback);
        }
    }
}
