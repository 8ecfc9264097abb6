using Dordenor.Video.Contracts.Messages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IFavoritesContentManager
    {
        /// <summary>
        /// Retrieves list of favorites contents.
        /// </summary>
        /// <returns>Contents list</returns>
        Task<List<PlaylistMediaContentResult>> GetContentListAsync(bool forceReload = false);

        /// <summary>
        /// Retrieves list of favorites contents for specified content type.
        /// </summary>
        /// <param name="contentType">Type of content: program, channel, media</param>
        /// <returns>Contents list</returns>
        Task<List<PlaylistMediaContentResult>> GetContentListAsync(string contentType, bool forceReload = false);

        /// <summary>
        /// Adds content to favorite list
        /// </summary>
        /// <param name="contentCodename">Codename of the content to add</param>
        /// <returns>True - when added, false - when not added</returns>
        Task<bool> AddToFavoritesListAsync(string contentCodename, System.Action errorAction);

        /// <summary>
        /// Removes content from favorite list
        /// </summary>
        /// <param name="contentCodename">Codename of the content to remove</param>
        /// <returns>True - when removed, false - when not removed</returns>
        Task<bool> DeleteFromFavoritesListAsync(string contentCodename, System.Action errorAction);

        /// <summary>
        /// Checks whether the asset is on the favorites list
        /// </summary>
        /// <param name="assetCodename"></param>
        /// <returns></returns>
        Task<bool> IsFavoriteAssetAsync(string assetCodename);
    }
}
