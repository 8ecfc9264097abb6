/*
 * Inputs for EPG asset permission checks such as ICatchupPermissionService: tile base, timing,
 * channel, recording status, tile permissions, region restrictions and an optional catchup window.
 */
using System;
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IEpgAssetPermissionModel : IBaseTileModel, ITileTiming, IBaseChannelData, IEpgAssetRecordingStatusModel, ITilePermissions
    {
        List<TileRegionRestriction> RegionRestrictions { get; set; }

        bool IsRegionRestrictionEnabled { get; set; }

        DateTimeOffset? CatchupAvailableTo { get; set; }

        DateTimeOffset? CatchupAvailableFrom { get; set; }
    }
}
