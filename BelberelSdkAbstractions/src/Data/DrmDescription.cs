/*
 * The DRM system and media file format a platform plays.
 */
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Data
{
    public class DrmDescription
    {
        public DrmDescription(DrmSystemType drmSystemType, MediaFileFormatType mediaFileFormatType)
        {
            DrmSystemType = drmSystemType;
            MediaFileFormatType = mediaFileFormatType;
        }

        public DrmSystemType DrmSystemType { get; }

        public MediaFileFormatType MediaFileFormatType { get; }
    }
}
