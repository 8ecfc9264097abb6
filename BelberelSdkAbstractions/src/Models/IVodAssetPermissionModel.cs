/*
 * Permission inputs for a VOD asset: tile base, free access, product codenames, region
 * restrictions and their switch, and blackout and playable-stream flags.
 */
using System.Collections.Generic;
using Dordenor.Belberel.Tiles.Denormalization;
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IVodAssetPermissionModel : IBaseTileModel, ITileFreeAccessMode
    {
        List<string> ProductCodenames { get; set; }

        List<TileRegionRestriction> RegionRestrictions { get; set; }

        bool IsRegionRestrictionEnabled { get; set; }

        bool IsBlackouted { get; set; }

        bool HasPlayableStream { get; set; }
    }
}
