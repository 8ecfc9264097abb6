/*
 * Maps a video type to the stream type the player is told. In playlist mode a channel plays
 * on-demand items; types that are not plainly live or on-demand give Unknown, so the player reads
 * the manifest to decide.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Extensions
{
    public static class VideoTypeExtensions
    {
        public static StreamType ConvertToStreamType(this VideoType videoType, bool isPlaylistModeEnabled)
        {
            if (isPlaylistModeEnabled)
            {
                return StreamType.Vod;
            }

            switch (videoType)
            {
                case VideoType.Live:
                    return StreamType.Live;
                case VideoType.Vod:
                case VideoType.Trailer:
                    return StreamType.Vod;
                default:
                    return StreamType.Unknown;
            }
        }
    }
}
