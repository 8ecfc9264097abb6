/*
 * Declares one asynchronous call that plays an asset using a tile's media files.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayMediaFileService
    {
        /// <summary>
        /// roleCodename defaults to null, so callers may omit it.
        /// </summary>
        Task PlayMediaFileAsync(IPlayAssetModel playAssetModel, ITileMediaFiles tileMediaFiles, string roleCodename = null);
    }
}
