/*
 * TV guide grid cell model that merges most tile interfaces and adds PVR capability flags and a
 * cell type.
 */
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;

namespace Belberel.Sdk.Abstractions.Models
{
    public enum TvGuideCellType
    {
        ChannelCell,
        HourCell,
        Asset
    }

    /// <summary>
    /// Title, Genre, AgeRating and IsAdultContent each come from more than one base, so code
    /// reading them through an ITvGuideTileModel reference must first cast to one base.
    /// </summary>
    public interface ITvGuideTileModel : IBaseTileModel, ITileTitle, ITileMetadataEpg, ITileMetadata,ITilePlayModel, ITileWatchingStatus, IRecordingStatusModel, ITileProgress, ITileTiming, IBaseChannelData, IRestrictedContentModel, IPlayAssetModel
    {
        bool CanRecordNetworkPvr { get; set; }

        bool CanRecordLocalPvr { get; set; }

        TvGuideCellType CellType { get; set; }
    }
}
