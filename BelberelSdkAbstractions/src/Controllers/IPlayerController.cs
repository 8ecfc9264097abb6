/*
 * Contract for one player instance: it requests content by codename, starts clear or DRM playback
 * from a URL, exposes transport and mute controls, and receives callbacks for native state
 * changes, loaded tracks, seeking, and app sleep or resume.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Controllers
{
    public interface IPlayerController
    {
        PlayerModel Model { get; }
        /// <summary>
        /// successHandler defaults to null when the caller omits it, and it receives PlaybackData.
        /// </summary>
        Task CallAcquireContentAsync(string codename, Func<PlaybackData, Task> successHandler = null);
        Task DestroyAsync();
        bool GetIsActive();
        bool GetIsPlaying();
        void Mute();
        Task OnCapAppSleepingPingTimeExceededAsync();
        Task OnPlayerStateChangedAsync(PlayerState playerState, bool dontResetBufferingState = false);
        void OnReadyToPlay();
        void OnResume();
        void OnSeeking(bool isSeeking);
        void OnSleep();
        void OnTracksLoaded(IEnumerable<string> subtitlesNames, IEnumerable<string> audioNames, IEnumerable<QualityModel> qualities);
        void Pause();
        Task PlayAsync(string url);
        /// <summary>
        /// licenseType is nullable, so a DRM call can pass no system type.
        /// </summary>
        Task PlayDrmAsync(string url, DrmSystemType? licenseType, string licenseUrl, string customData);
        Task ResetCapAsync();
        Task ResumeAsync();
        void Stop();
        void Unmute();
    }
}
