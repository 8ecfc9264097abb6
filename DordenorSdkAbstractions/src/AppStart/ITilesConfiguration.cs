/*
 * A module's tile descriptions and layouts.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.AppStart
{
    public interface ITilesConfiguration
    {
        IEnumerable<TileDescription> LoadTilesDescription();

        IEnumerable<TileLayoutDescription> LoadTilesLayouts();
    }
}
