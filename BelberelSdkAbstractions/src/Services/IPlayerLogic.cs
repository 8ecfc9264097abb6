/*
 * Declares the low-level player: starting clear or DRM-protected playback from a URL, pause,
 * resume, stop, mute and destroy, progress and buffer queries, and subtitle, audio and quality
 * selection. It also covers hooks for resize, sleep and resume, and external subtitle sources.
 * PlaybackData and IsPlaying are settable state exposed alongside these calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Infrastructure;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IPlayerLogic
    {
        IPlayerViewLayer GetStreamLayer();
        PlaybackData PlaybackData { get; set; }
        /// <summary>
        /// startPosition is nullable, so callers may pass null instead of a position.
        /// </summary>
        Task PlayAsync(string url, StreamType streamType, TimeSpan? startPosition);
        /// <summary>
        /// The DRM variant adds a DRM system type, a license URL and custom data; startPosition is
        /// nullable here too.
        /// </summary>
        Task PlayDrmAsync(string url, DrmSystemType type, string videoLicenseUrl, string videoCustomData, StreamType streamType, TimeSpan? startPosition);
        void Pause();
        void Resume();
        Task StopAsync();
        void Mute();
        void Unmute();
        Task DestroyAsync();
        bool IsPlaying { get; set; }
        AdPlaybackInfo GetAdPlaybackInfo();
        long GetBufferedProgress();
        /// <summary>
        /// Progress, duration and buffer values are returned as long.
        /// </summary>
        long GetDuration();
        long GetProgress();
        long GetProgressForLive();
        long GetSuggestedPresentationDelay();
        void OnSizeChanged(string currentPlayerState);
        Task OnSleepAsync();
        Task OnResumeAsync();
        void SelectSubtitles(int index);
        void HideSubtitles();
        void SelectAudioTrack(int index);
        void SelectQuality(int index);
        void SelectAutomaticQuality();
        /// <summary>
        /// Takes a float, unlike the long values returned by the progress getters.
        /// </summary>
        void SetProgress(float time);
        void SetExternalSubtitlesSource(IEnumerable<MediaTrackResult> mediaTracks);
    }
}
