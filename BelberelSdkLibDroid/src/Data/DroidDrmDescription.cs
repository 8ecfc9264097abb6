/*
 * Describes Android playback DRM as the IcrossDrmV2 system with DASH media files.
 */
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Lib.Droid.Data
{
    public class DroidDrmDescription : DrmDescription
    {
        public DroidDrmDescription() : base(DrmSystemType.IcrossDrmV2, MediaFileFormatType.Dash)
        {
        }
    }
}
