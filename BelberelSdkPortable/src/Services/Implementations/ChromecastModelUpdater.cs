/*
 * Keeps a shared Chromecast model in step with the cast session: slider texts, progress, duration
 * and play-button visibility. It does this by subscribing to the service's player-status and
 * progress streams. StartUpdating subscribes only once until StopUpdating disposes both
 * subscriptions and resets the model; after that it can subscribe again, and Dispose runs
 * StopUpdating. For live video, progress events are computed from the programme's start and end.
 * For other video types, duration and position come from the event and are formatted by
 * UpdateCastVisibleProgress.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using Belberel.Sdk.Abstractions.Models;
    using Belberel.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Abstractions.Services;
    using System;
    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Portable.Utils;

    public class ChromecastModelUpdater : IChromecastModelUpdater, IDisposable
    {
        private readonly IChromecastService chromecastService;
        /// <summary>
        /// Both margins are read once from settings, 300 seconds and 5 minutes by default.
        /// </summary>
        private readonly int startTimeTimeshiftSecondsMargin;
        private readonly int startTimeMinutesMargin;
        private bool disposed;
        private bool isInitialized;
        private IDisposable castPlayerStatusUpdatedSubscription;
        private IDisposable castProgressUpdatedSubscription;

        public ChromecastModelUpdater(IChromecastService chromecastService, ISettingsManager settingsManager)
        {
            this.chromecastService = chromecastService;
            this.startTimeTimeshiftSecondsMargin = settingsManager.GetSetting("Belberel.Player.Common.Config.StartTimeTimeshiftSecondsMargin", 300);
            this.startTimeMinutesMargin = settingsManager.GetSetting("Video.Pvr.General.StartTimeMinutesMargin", 5);
        }

        private ChromecastModel Model => this.chromecastService.Model;

        public virtual void StartUpdating()
        {
            // The flag prevents duplicate subscriptions when this is called repeatedly.
            if (!this.isInitialized)
            {
                this.castPlayerStatusUpdatedSubscription = this.chromecastService.OnCastPlayerStatusUpdated.Subscribe(this.UpdateCastPlayerStatus);
                this.castProgressUpdatedSubscription = this.chromecastService.OnCastProgressUpdated.Subscribe(this.UpdateSliderProgress);
                this.isInitialized = true;
            }
        }

        public virtual void StopUpdating()
        {
            this.castPlayerStatusUpdatedSubscription?.Dispose();
            this.castPlayerStatusUpdatedSubscription = null;

            this.castProgressUpdatedSubscription?.Dispose();
            this.castProgressUpdatedSubscription = null;

            // Cleared so a later StartUpdating subscribes again.
            this.isInitialized = false;

            this.Model.IsCasting = false;
            this.Model.IsPlayButtonVisible = false;
            this.Model.SliderLeftText = string.Empty;
            this.Model.SliderRightText = string.Empty;
            this.Model.VideoProgress = TimeSpan.Zero;
        }

        public virtual void UpdateCastVisibleProgress(TimeSpan progress)
        {
            // Live video keeps the clock-time texts set in UpdateSliderProgress.
            if (this.Model?.PlayerModel == null || this.Model.PlayerModel.VideoType == VideoType.Live)
            {
                return;
            }

            if (this.Model.PlayerModel.VideoType == VideoType.TimeShift)
            {
                // Time-shift positions are shown relative to the programme start, which lies the
                // start margin into the stream. Progress 3:20 with a 5-minute margin gives a
                // TimeSpan of -1:40.
                var sliderLeftText = new TimeSpan(0, this.startTimeMinutesMargin, 0);
                var sliderLeftTextTimeSpan = progress - sliderLeftText;
                
                // The sign is added by hand because the custom format prints the seconds without
                // one. The minutes are printed as a whole number, so 75 minutes shows as 75:00
                // rather than rolling into hours.
                this.Model.SliderLeftText = (sliderLeftTextTimeSpan.TotalSeconds < 0 ? "-" : string.Empty)
                                            + Math.Abs((int)sliderLeftTextTimeSpan.TotalMinutes)
                                            + sliderLeftTextTimeSpan.ToString(@"\:ss");

                var sliderRightTextTimeSpan = this.Model.VideoDuration - progress;
                
                // Shows the time remaining: duration 65:00 and progress 3:20 give "61:40".
                this.Model.SliderRightText = (int)sliderRightTextTimeSpan.TotalMinutes + sliderRightTextTimeSpan.ToString(@"\:ss");
            }
            else if (this.Model.PlayerModel.VideoType == VideoType.Catchup)
            {
                // Catchup shows elapsed time and the total duration, switching to a format with
                // hours from one hour up.
                this.Model.SliderLeftText = progress.TotalHours < 1 ? progress.ToString(@"mm\:ss") : progress.ToString(@"h\:mm\:ss");
                this.Model.SliderRightText = this.Model.VideoDuration.TotalHours < 1 ? this.Model.VideoDuration.ToString(@"mm\:ss") : this.Model.VideoDuration.ToString(@"h\:mm\:ss");
            }
        }

        protected virtual void UpdateCastPlayerStatus(CastPlayerState status)
        {
            this.Model.CastPlayerState = status;

            // States other than Playing and Paused are stored but leave the button visibility
            // unchanged.
            switch (status)
            {
                case CastPlayerState.Playing:
                    this.Model.IsPlayButtonVisible = false;
                    break;
                case CastPlayerState.Paused:
                    this.Model.IsPlayButtonVisible = true;
                    break;
            }
        }

        protected virtual void UpdateSliderProgress(CastProgressData castProgressData)
        {
            // Skipped while the user is touching the slider, so an incoming position cannot
            // overwrite the drag, and also skipped while not casting.
            if (this.Model.PlayerModel == null || this.Model.IsSliderTouched || !this.Model.IsCasting)
            {
                return;
            }

            if (this.Model.PlayerModel.VideoType == VideoType.Live)
            {
                // Both times are read with .Value, so live mode needs the time model's start and
                // end to be set.
                var endTime = this.Model.PlayerModel.TimeModel.EndTimeValue.Value;
                var startTime = this.Model.PlayerModel.TimeModel.StartTimeValue.Value;

                if (this.Model.CanSeek)
                {
                    this.Model.VideoProgress = this.chromecastService.GetTimeshiftedProgress();
                    // When seeking is possible, the left label is the start plus the timeshift
                    // margin: 300 seconds turns a 20:00 start into 20:05.
                    this.Model.SliderLeftText = DateUtil.DateTimeOffsetFormat(startTime.AddSeconds(this.startTimeTimeshiftSecondsMargin), "HH:mm");
                }
                else
                {
                    this.Model.VideoProgress = DateTimeOffset.Now - startTime;
                    this.Model.SliderLeftText = DateUtil.DateTimeOffsetFormat(startTime, "HH:mm");
                }

                this.Model.VideoDuration = endTime - startTime;
                this.Model.SliderRightText = DateUtil.DateTimeOffsetFormat(endTime, "HH:mm");
                
            }
            else
            {
                // A zero duration becomes one second so the duration is never zero. Both values
                // drop their fractional seconds.
                this.Model.VideoDuration = new TimeSpan(0, 0, castProgressData.Duration == 0 ? 1 : (int)castProgressData.Duration);
                this.Model.VideoProgress = new TimeSpan(0, 0, (int)castProgressData.Progress);

                this.UpdateCastVisibleProgress(this.Model.VideoProgress);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose do nothing, and StopUpdating runs only when
            // disposing is true.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.StopUpdating();
                }

                this.disposed = true;
            }
        }
    }
}
