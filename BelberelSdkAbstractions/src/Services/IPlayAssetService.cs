/*
 * Declares three asynchronous play entry points, for general, live and catch-up playback, that all
 * take the same asset model.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayAssetService
    {
        Task PlayAssetAsync(IPlayAssetModel asset);
        Task PlayLiveAssetAsync(IPlayAssetModel asset);
        Task PlayCatchupAssetAsync(IPlayAssetModel asset);
    }
}
