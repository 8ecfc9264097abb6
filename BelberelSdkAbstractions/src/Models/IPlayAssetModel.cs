/*
 * Data the player needs to start an asset: tile, channel, timing and free-access info, plus type,
 * age rating, position, duration and timeshift values; IAssetPlayerService takes it.
 */
using Dordenor.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IPlayAssetModel : IBaseTileModel, IBaseChannelData, ITileTiming, ITileFreeAccessMode
    {
        int? AgeRating { get; set; }

        AssetType AssetType { get; set; }

        bool CanWatchAsset { get; set; }

        string CastImage { get; set; }

        int ContinueWatchingSeconds { get; set; }

        int DurationSeconds { get; set; }

        string Genre { get; set; }

        bool IsNuragoEnabled { get; set; }

        bool IsTimeshiftEnabled { get; set; }

        string MainGenre { get; set; }

        string Title { get; set; }

        int StartPosition { get; set; }

        /// <summary>
        /// Nullable, unlike the other second counts here.
        /// </summary>
        int? TimeshiftSeconds { get; set; }
    }
}
