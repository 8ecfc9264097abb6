/*
 * Declares control of casting to a Chromecast receiver. A stream can be started by URL, by URL
 * with a license URL and custom data, or by codename, and then paused, resumed or sought. The
 * service also exposes connection, current media, position and duration state, and three
 * observable streams for player status, progress and session events.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using System;
using System.Threading.Tasks;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IChromecastService
    {
        Task PlayStreamAsync(string streamUrl, PlayerModel playerModel, CastStartPositionData castStartPositionData = null);
        Task PlayStreamAsync(string streamUrl, string licenseUrl, string customData, PlayerModel playerModel, CastStartPositionData castStartPositionData = null);
        Task PlayStreamByCodenameAsync(string codename, PlayerModel playerModel, CastStartPositionData castStartPositionData = null);
        Task PauseAsync();
        Task ResumeAsync();
        /// <summary>
        /// Seek is synchronous, unlike the other playback calls, and takes a long position.
        /// </summary>
        void Seek(long position);
        DateTimeOffset? AvailabilityStartTime { get; set; }
        string ChromecastDeviceName { get; }
        string CurrentMediaCodename { get; }
        string CurrentMediaUrl { get; }
        long CurrentPosition { get; }
        long Duration { get; }
        bool IsCastingMedia { get; }
        bool IsChromecastFeatureAvailable { get; }
        bool IsConnected { get; }
        IObservable<CastPlayerState> OnCastPlayerStatusUpdated { get; }
        IObservable<CastProgressData> OnCastProgressUpdated { get; }
        IObservable<CastSessionEventData> OnCastSessionUpdated { get; }
        ChromecastModel Model { get; }
        void CleanOnEnd();
        TimeSpan GetTimeshiftedProgress();
        /// <summary>
        /// Time-shift offset and progress are reported as TimeSpan values, separate from the long
        /// CurrentPosition.
        /// </summary>
        TimeSpan GetTimeShiftOffset();
        bool HandleOnAppPaused();
        bool HandleOnAppResumed();
    }
}
