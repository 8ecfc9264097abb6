/*
 * Audio tracks, subtitles and quality levels offered for a tile, each a settable list.
 */
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileMediaOptions
    {
        List<TileMediaTrack> AvailableAudioTracks { get; set; }

        List<TileMediaTrack> AvailableSubtitles { get; set; }

        List<TileQualityLevel> QualityLevels { get; set; }
    }
}
