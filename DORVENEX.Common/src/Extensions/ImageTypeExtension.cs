using DORVENEX.Base.Enums;

namespace DORVENEX.Common.Extensions
{
    public static class ImageTypeExtension
    {
        /// <summary>
        /// The memory cache slot that holds the background image of this type.
        /// </summary>
        public static MemoryCacheKey ToMemoryCacheKey(this ImageType imageType)
        {
            switch (imageType)
            {
                case ImageType.LoginHome:
                    return MemoryCacheKey.LoginHomeBackgroundImage;
                case ImageType.MyAccount:
                    return MemoryCacheKey.MyAccountBackgroundImage;
                default:
                    return MemoryCacheKey.CategoriesBackgroundImage;
            }
        }
    }
}
