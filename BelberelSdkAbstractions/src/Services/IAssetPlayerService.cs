/*
 * Starts playback of an asset described by an IPlayAssetModel.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IAssetPlayerService
    {
        Task PlayAssetAsync(IPlayAssetModel playAssetModel);
    }
}
