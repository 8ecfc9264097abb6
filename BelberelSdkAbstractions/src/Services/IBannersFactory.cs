/*
 * Creates banner tile models either from one slot's results or from many banner data sets at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Go.Contracts.Messages;
using Dordenor.Video.Banners.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannersFactory
    {
        Task<IEnumerable<IBannerTileModel>> CreateBannersAsync(List<DordenorGoBannerResult> bannerResults, SlotResult slotResult);
        /// <summary>
        /// This overload returns its results grouped in a dictionary keyed by string.
        /// </summary>
        Task<IDictionary<string, IEnumerable<IBannerTileModel>>> CreateBannersAsync(List<BannersData> bannersData);
    }
}
