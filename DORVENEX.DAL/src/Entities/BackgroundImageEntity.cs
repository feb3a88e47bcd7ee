/*
 * SQLite row holding background image content, its ImageType and an optional modification time.
 */
using System;
using DORVENEX.Base.Enums;

namespace DORVENEX.DAL.Entities
{
    public class BackgroundImageEntity : BaseEntity
    {
        public string Content { get; set; }
        public ImageType ImageType { get; set; }
        public DateTime? ModifiedOn { get; set; }
    }
}
