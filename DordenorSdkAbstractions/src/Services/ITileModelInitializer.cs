/*
 * Prepares a new tile model for its layout.
 */
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITileModelInitializer
    {
        void InitializeTileModel(IBaseTileModel tileModel, TileLayoutDescription layoutDescription);
    }
}
