/*
 * Builds one banner tile model from a banner result, base tile data and a layout kind string.
 */
using Dordenor.Go.Contracts.Messages;
using Dordenor.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannerDataService
    {
        IBannerTileModel CreateBanner(DordenorGoBannerResult bannerResult, BaseTileDataModel baseTileDataModel, string layoutKind);
    }
}
