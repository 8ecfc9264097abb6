/*
 * Gets banners by slot codename, optionally overriding the template name, and updates a set of
 * banner tile models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBannersService
    {
        Task<IEnumerable<IBannerTileModel>> GetBannersAsync(string slotCodename);
        Task<IEnumerable<IBannerTileModel>> GetBannersAsync(string slotCodename, string overrideTemplateName);
        void UpdateBanners(IEnumerable<IBannerTileModel> banners);
    }
}
