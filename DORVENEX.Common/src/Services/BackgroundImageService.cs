/*
 * Keeps one background image per ImageType in a local repository and in a memory cache.
 * SynchronizeImages starts a background task for each ImageType value. Each task reads the stored
 * entity, asks the REST service for an image sized to the screen, passes the stored modification
 * date, and saves the result only when the response says the image changed. GetBackgroundImage
 * returns bytes from the memory cache when they are there. Otherwise it starts a background load
 * from the repository into the cache, calls the callback when done, and meanwhile returns the
 * default file image or null. All repository access goes through one static lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Helpers;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Extensions;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils.Cache;
using DORVENEX.DAL.Entities;
using DORVENEX.DAL.Interfaces;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    public class BackgroundImageService : IBackgroundImageService
    {
        /// <summary>
        /// Static, so every instance serializes repository reads and writes, including those from
        /// the parallel per-type synchronization tasks.
        /// </summary>
        private static readonly object RepositoryLock = new object();
        private readonly IRepository<BackgroundImageEntity> _backgroundImageRepository;
        private readonly IRestBackgroundImagesService _backgroundImagesService;
        private readonly IMemoryCacheService _memoryCacheService;
        /// <summary>
        /// Set while a repository-to-cache load started by GetBackgroundImage is running, so
        /// repeated calls in that time do not start another load.
        /// </summary>
        private bool _isBackgroundImageTaskRunning;

        public BackgroundImageService(IRestBackgroundImagesService backgroundImagesService, IMemoryCacheService memoryCacheService, IRepository<BackgroundImageEntity> backgroundImageRepository)
        {
            _backgroundImagesService = backgroundImagesService;
            _memoryCacheService = memoryCacheService;
            _backgroundImageRepository = backgroundImageRepository;
        }

        public async Task<bool> SynchronizeImages(CancellationToken cancellationToken)
        {
            try
            {
                // Cancellation is checked once before any work. Tasks not yet started when the
                // token is cancelled finish as cancelled, which WhenAll rethrows and the catch
                // turns into false.
                cancellationToken.ThrowIfCancellationRequested();

                List<Task> taskList = new List<Task>();

                // Enum.GetValues yields each defined ImageType member. The foreach variable is
                // fresh on each pass, so each lambda synchronizes its own type.
                foreach (ImageType imageType in Enum.GetValues(typeof (ImageType)))
                {
                    taskList.Add(Task.Run(async () =>
                    {
                        await SynchronizeImage(imageType);
                    }, cancellationToken));
                }

                // Returns true only after every per-type task has finished. An exception other
                // than cancellation from any task reaches the caller.
                await Task.WhenAll(taskList.ToArray());

                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        public ImageSource GetBackgroundImage(ImageType? imageType, string defaultBackgroundImage,
            Action onMemoryCacheLoadedCallback)
        {
            // A null imageType gives a null key, which skips the cache and the repository and
            // falls through to the default image.
            MemoryCacheKey? memoryCacheKey = imageType?.ToMemoryCacheKey();
            if (memoryCacheKey != null)
            {
                var imageBinaryContent = _memoryCacheService.Get<byte[]>((MemoryCacheKey) memoryCacheKey);
                if (imageBinaryContent != null)
                {
                    return new DorvenexImageSource
                    {
                        Key = imageType.ToString(),
                        Stream = token =>
                        {
                            // A new MemoryStream is made on each call, so each reader gets its own
                            // position over the same cached byte array.
                            return Task.FromResult<Stream>(new MemoryStream(imageBinaryContent));
                        }
                    };
                }

                // The current call still returns the default image. The callback lets the caller
                // ask again once the cache has been filled from the database.
                if (!_isBackgroundImageTaskRunning)
                {
                    // If the image is not found in memory cache, the following split action will find it in DB and refresh the memory cache
                    Task.Run(() =>
                    {
                        _isBackgroundImageTaskRunning = true;
                        BackgroundImageEntity image = GetBackgroundImageByType((ImageType) imageType);
                        if (image != null)
                        {
                            // Stored content is Base64 text. It is decoded once here and cached as
                            // bytes, so later calls skip decoding.
                            imageBinaryContent = Convert.FromBase64String(image.Content);
                            _memoryCacheService.Save((MemoryCacheKey) memoryCacheKey, imageBinaryContent);

                            onMemoryCacheLoadedCallback?.Invoke();
                        }
                        // Also reset when no entity exists for the type, so a later call can try
                        // again.
                        _isBackgroundImageTaskRunning = false;
                    });
                }
            }

            if (!string.IsNullOrEmpty(defaultBackgroundImage))
            {
                return ImageSource.FromFile(defaultBackgroundImage);
            }

            return null;
        }

        private async Task SynchronizeImage(ImageType imageType)
        {
            // The screen dimensions go to the REST service, which uses them to pick the image
            // size.
            var screenSize = new ScreenSize(App.ScreenWidth, App.ScreenHeight);
            BackgroundImageEntity backgroundImageEntity = GetBackgroundImageByType(imageType);
            // The stored ModifiedOn, or null when nothing is stored yet, lets the service report
            // whether a newer image exists through IsModified.
            ImageResponseModel imageResult =
                await _backgroundImagesService.GetImageResponseModel(imageType, screenSize, backgroundImageEntity?.ModifiedOn);
            if (imageResult != null && imageResult.IsModified)
            {
                InsertOrUpdateImage(imageResult, imageType, backgroundImageEntity);
            }
        }

        private void InsertOrUpdateImage(ImageResponseModel imageResult, ImageType imageType, BackgroundImageEntity backgroundImageEntity)
        {
            // Updates the entity read before the request when there is one, and inserts a new
            // entity otherwise. This keeps one row per type.
            lock (RepositoryLock)
            {
                if (backgroundImageEntity == null)
                {
                    _backgroundImageRepository.Save(new BackgroundImageEntity
                    {
                        ImageType = imageType,
                        Content = imageResult.ImageBase64,
                        ModifiedOn = DorvenexDateTimeHelper.ParseToDateTime(imageResult.ModifiedOn)
                    });
                }
                else
                {
                    backgroundImageEntity.Content = imageResult.ImageBase64;
                    backgroundImageEntity.ModifiedOn =
                        DorvenexDateTimeHelper.ParseToDateTime(imageResult.ModifiedOn);
                    _backgroundImageRepository.Save(backgroundImageEntity);
                }
            }
        }

        private BackgroundImageEntity GetBackgroundImageByType(ImageType imageType)
        {
            lock (RepositoryLock)
            {
                // SingleOrDefault returns null when no row matches the type and throws if more
                // than one does.
                return _backgroundImageRepository.GetAll(x => x.ImageType == imageType).SingleOrDefault();
            }
        }
    }
}
