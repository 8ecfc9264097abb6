// Stand-in for the backend's Dordenor.Belberel.Tiles.Contracts: the Tile service whose method names make the request URLs.
using Dordenor.Belberel.Tiles.Messages;

namespace Dordenor.Belberel.Tiles.Contracts
{
    public interface ITiles
    {
        GetTileResponse GetTile(GetTileByIdArgs args);

        GetTilesResponse GetTiles(GetTilesArgs args);

        GetTilesResponse GetTilesByOriginEntityId(GetTilesByOriginEntityIdArgs args);

        GetCategoriesResponse GetCategories(GetCategoriesArgs args);
    }
}
