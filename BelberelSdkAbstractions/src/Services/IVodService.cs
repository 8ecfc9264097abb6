/*
 * Declares VOD tile listing: a paged, filtered query and a favourites query, both keyed by layout
 * kind and returning base tile models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IVodService
    {
        /// <summary>
        /// Only layoutKind, page and limit are required; every filter defaults to null or false, so
        /// an omitted filter is passed as that value.
        /// </summary>
        Task<List<IBaseTileModel>> GetVodsAsync(
            string layoutKind,
            int page,
            int limit,
            bool isPurchased = false,
            ProductType? productType = null,
            List<SortInfo> sort = null,
            List<string> orCategoryCodenames = null,
            List<string> andCategoryCodenames = null,
            List<string> orCollectionCodenames = null,
            string productCodename = null);
        Task<List<IBaseTileModel>> GetFavoriteVodsAsync(string layoutKind);
    }
}
