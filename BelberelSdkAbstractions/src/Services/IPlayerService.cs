/*
 * Declares a higher-level player surface: creating the container, starting playback from a
 * codename, a plain URL or a DRM-protected URL, pausing, resuming, retrying and querying state.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerService
    {
        void CreatePlayerContainer();
        PlaybackInfo GetPlaybackInfo();
        bool IsPlaying();
        void PausePlayer();
        /// <summary>
        /// The DRM variant takes a license type, a license URL and custom data next to the stream
        /// URL.
        /// </summary>
        Task PlayDrmAsync(string url, DrmSystemType licenseType, string licenseUrl, string customData);
        Task PlayFromCodenameAsync(string codename);
        Task PlayFromUrlAsync(string url);
        void ResumePlayer();
        Task RetryPlayAsync();
        /// <summary>
        /// Has the same signature as IPlayerModelUpdater.SetAssetDetails.
        /// </summary>
        void SetAssetDetails(IPlayAssetModel tile, VideoType videoType);
    }
}
