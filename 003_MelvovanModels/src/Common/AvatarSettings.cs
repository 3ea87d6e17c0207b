/*
 * Serializable holder of three integer avatar size settings: one size, and a thumbnail width and
 * height.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class AvatarSettings
    {
        public int AvaratSize { get; set; }
        public int AvatarThumbnailWidth { get; set; }
        public int AvatarThumbnailHeight { get; set; }
    }
}
