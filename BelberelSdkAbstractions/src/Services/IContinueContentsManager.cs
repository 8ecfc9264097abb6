using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Video.Contracts;
using Belberel.Sdk.Abstractions.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IContinueContentsManager
    {
        /// <summary>
        /// Get continue list tiles
        /// </summary>
        /// <param name="tileTypes"></param>
        Task<List<IBaseTileModel>> GetContinueTilesAsync(IEnumerable<TileTypes> tileTypes);

        /// <summary>
        /// Get continue list tiles by contents ids
        /// </summary>
        /// <param name="contentsIds">Contents ids</param>
        /// <param name="tileTypes">Possible tile types</param>
        Task<List<IBaseTileModel>> GetContinueTilesAsync(IEnumerable<int> contentsIds, IEnumerable<TileTypes> tileTypes);

        /// <summary>
        /// Get tiles and update continue list 
        /// </summary>
        /// <param name="page">Page for PlaylistMediaContentsResponse</param>
        /// <param name="limit">Limit for PlaylistMediaContentsResponse</param>
        /// <param name="tileTypes">Possible tile types</param>
        Task<List<IBaseTileModel>> GetContinueTilesAsync(int page, int limit, IEnumerable<TileTypes> tileTypes);

        /// <summary>
        /// Get all played contents from list with now playing progress
        ///     Always call GetContinueContentsAsync() at first.
        /// </summary>
        /// <param name="includeEmpty">Include contents without info about watching in dictionary</param>
        /// <param name="contentsIds">Ids of contents</param>
        Task<IDictionary<int, ContinueResult>> GetContinueContentsAsync(IEnumerable<int> contentsIds, bool includeEmpty = false);

        /// <summary>
        /// Retrieves all played contents with now playing progress
        /// </summary>
        /// <param name="page">Page for GetContinueContentsResponse</param>
        /// <param name="limit">Limit for GetContinueContentsResponse</param>
        Task<IDictionary<int, ContinueResult>> GetContinueContentsAsync(int? page, int? limit);

        /// <summary>
        /// Update continue list
        /// </summary>
        /// <param name="tiles">Tiles used to update continue list</param>
        Task UpdateWatchingProgressAsync(IEnumerable<IBaseTileModel> tiles);
    }
}
