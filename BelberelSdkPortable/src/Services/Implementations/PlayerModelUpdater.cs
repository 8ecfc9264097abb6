/*
 * Keeps a shared PlayerModel in step with the asset being played, its playback time and advert
 * events. When a new asset starts, SetAssetDetails fills in the model's details and time fields
 * and asks the timeshift manager to set up timeshift. It also hands the model to a Chromecast
 * model when one exists, feeds trackers and analytics, and publishes the asset on
 * PlayerAssetUpdated. UpdateProgress, UpdateBufferedProgress and UpdateVisibleProgress are called
 * later to refresh progress values and the displayed time strings. When an ads service can be
 * resolved, its advert events fill AdModel and take over the time strings while ads play.
 * UpdateBufferedProgress and the advert handling read Model without a null check, so Model must be
 * set before they run.
 */
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Player.Plugins.Abstractions.Services;
using Autofac;
using System;
using System.Reactive.Subjects;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayerModelUpdater : IPlayerModelUpdater, IDisposable
    {
        public IObservable<IPlayAssetModel> PlayerAssetUpdated
        {
            get { return playerAssetUpdated; }
        }
        /// <summary>
        /// Receives every asset passed to SetAssetDetails; the property exposes it only as
        /// IObservable, so callers can subscribe but not push, and Dispose(bool) completes it.
        /// </summary>
        private Subject<IPlayAssetModel> playerAssetUpdated = new Subject<IPlayAssetModel>();

        protected readonly IPlayerLogic playerLogic;
        private readonly IVideoProgressAnalitics videoProgressAnalitics;
        private readonly ITrackersManager trackersManager;
        private readonly ITimeshiftManager timeshiftManager;
        private readonly ILifetimeScope scope;
        private readonly IChromecastService chromecastService;
        private readonly IBaseAdsService baseAdsService;
        private readonly IStringsService stringsService;

        private bool disposed;

        /// <summary>
        /// Holds the channel codename of the previous asset and is compared against the next one in
        /// SetAssetDetails.
        /// </summary>
        private string lastChannelCodename = string.Empty;  // wykorzystywane do ustalenia timeshifta bez sprawdzania startu w dłuższym okienku

        private IDisposable onAdvertEventSubscription;

        public PlayerModelUpdater(IPlayerLogic playerLogic,
                                  IVideoProgressAnalitics videoProgressAnalitics,
                                  ITrackersManager trackersManager,
                                  ITimeshiftManager timeshiftManager,
                                  ILifetimeScope scope,
                                  IChromecastService chromecastService,
                                  IStringsService stringsService)
        {
            this.playerLogic = playerLogic;
            this.videoProgressAnalitics = videoProgressAnalitics;
            this.trackersManager = trackersManager;
            this.timeshiftManager = timeshiftManager;
            this.scope = scope;
            this.chromecastService = chromecastService;
            this.stringsService = stringsService;

            // ResolveOptional yields null when no ads service is registered, so advert handling is
            // optional and the subscription exists only when the service does.
            baseAdsService = scope.ResolveOptional<IBaseAdsService>();

            if (baseAdsService != null)
            {
                onAdvertEventSubscription = baseAdsService.OnAdvertEvent.Subscribe(OnAdvertEvent);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns repeat calls into no-ops, and managed cleanup runs only when
        /// disposing is true; after disposal SetAssetDetails returns immediately.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    playerAssetUpdated.OnCompleted();
                    playerAssetUpdated.Dispose();

                    onAdvertEventSubscription?.Dispose();
                    onAdvertEventSubscription = null;
                }

                disposed = true;
            }
        }

        public PlayerModel Model { get; set; }

        /// <summary>
        /// Update the model with asset details
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="videoType"></param>
        public virtual void SetAssetDetails(IPlayAssetModel tile, VideoType videoType)
        {
            if (Model == null || disposed) return;

            Model.AssetDetails = tile;
            Model.VideoType = videoType;
            // GetIsOnTextVisible reads AssetDetails and VideoType, so it must run after the two
            // assignments above.
            Model.IsOnTextVisible = GetIsOnTextVisible();
            // Falls back to false when the asset details are null.
            Model.CanWatchAsset = Model.AssetDetails?.CanWatchAsset ?? false;

            // UpdateTimeModel branches on Model.VideoType, so it has to come after VideoType is
            // assigned.
            UpdateTimeModel(tile);

            // The flag is true only for a live asset on the same channel as the previous call, for
            // example when moving between two programmes of one channel.
            timeshiftManager.SetupModelForTimeshift(Model, lastChannelCodename == tile.ChannelCodename && tile.AssetType == AssetType.Live);

            if (chromecastService.Model != null)
            {
                chromecastService.Model.PlayerModel = Model;
                // CanSeek is read after SetupModelForTimeshift, so this copy reflects the
                // timeshift setup just made.
                chromecastService.Model.CanSeek = Model.TimeshiftModel.CanSeek;
            }

            // Stored after the comparison above, so the next call compares against this asset.
            lastChannelCodename = tile.ChannelCodename;

            // Nursing player assets get no tracker metadata and no analytics notification.
            if (videoType != VideoType.NursingPlayer)
            {
                SetTrackersMetadata(tile);
                videoProgressAnalitics.NotifyAssetChange(tile.Title);
            }

            // Subscribers are notified only after the model has been fully updated for the new
            // asset.
            playerAssetUpdated.OnNext(tile);

            if (playerLogic is IPlaybackNotification playbackNotification)
            {
                SetupPlaybackNotification(tile, playbackNotification);
            }
        }

        /// <summary>
        /// Subclasses override this to turn on the background playback notification; the base class
        /// keeps it off.
        /// </summary>
        protected virtual bool IsBackgroundPlaybackNotificationEnabled => false;

        public virtual void UpdateBufferedProgress()
        {
            // Unlike UpdateProgress, this reads Model without a null check.
            var progress = timeshiftManager.GetBufferedProgress(Model.TimeModel.StartTimeValue);
            Model.TimeModel.BufferedProgress = progress;
        }

        public virtual void UpdateProgress()
        {
            if (Model == null || Model.AssetDetails == null) return;

            double? newProgress = null;

            // For live video, progress is counted in seconds from the programme start: either the
            // timeshift manager's value or the time since the start, e.g. 20:00 start and 20:15
            // now gives 900. When the start time has no value, the result is null and is stored as
            // 0 below.
            if (Model.VideoType == VideoType.Live)
            {
                if (Model.TimeshiftModel.IsTimeshiftEnabled)
                {
                    newProgress = timeshiftManager.GetTimeshiftedProgress(Model.TimeModel.StartTimeValue);
                }
                else
                {
                    newProgress = (DateTimeOffset.Now - Model.TimeModel.StartTimeValue)?.TotalSeconds;
                }
            }
            else
            {
                var progress = playerLogic.GetProgress();
                // Player progress is kept only when Duration has a value; otherwise newProgress is
                // forced to 0.
                newProgress = (long?)(Model.TimeModel.Duration is TimeSpan ? progress : 0);

                // The visible time strings are rebuilt from whole seconds of player progress.
                var timeSpan = new TimeSpan(0, 0, Convert.ToInt32(progress));
                UpdateVisibleProgress(timeSpan);
            }

            Model.TimeModel.Progress = newProgress ?? 0;

            // Skips analytics when the duration is unknown or zero, avoiding division by zero. For
            // example, 300 seconds of a 1200-second video sends 25.
            if (Model.TimeModel.Duration.HasValue && Model.TimeModel.Duration.Value.TotalSeconds > 0)
            {
                videoProgressAnalitics?.TrySendVideoProgress((Model.TimeModel.Progress * 100) / Model.TimeModel.Duration.Value.TotalSeconds);
            }
        }

        public virtual void UpdateVisibleProgress(TimeSpan progress)
        {
            // Live video and ads keep their own strings, set by UpdateTimeModel and
            // UpdateAdProgress respectively.
            if (Model == null || Model.VideoType == VideoType.Live || Model.AdModel.IsPlayingAd) return;

            var timeShiftMargin = TimeSpan.FromSeconds(0);

            if (Model.VideoType == VideoType.Recording)
            {
                // Recordings subtract the same margin that UpdateTimeModel uses as their default
                // start position. With a 5-minute margin, a progress of 6:00 shows as 01:00.
                timeShiftMargin = new TimeSpan(0, timeshiftManager.StartTimeMinutesMargin, 0);
            }

            var currentProgress = progress - timeShiftMargin;
            // The time to end uses unadjusted progress; it is null when Duration has no value,
            // which leaves the end text empty.
            var timeToEnd = Model.TimeModel.Duration - progress;

            // Times under an hour use mm:ss, longer ones h:mm:ss, so 75 minutes shows as 1:15:00.
            Model.TimeModel.StartTimeDescription = currentProgress.TotalHours < 1 ? currentProgress.ToString(@"mm\:ss") : currentProgress.ToString(@"h\:mm\:ss");
            Model.TimeModel.EndTimeDescription = timeToEnd == null ? string.Empty : timeToEnd.Value.TotalHours < 1 ? timeToEnd.Value.ToString(@"mm\:ss") : timeToEnd.Value.ToString(@"h\:mm\:ss");
        }

        /// <summary>
        /// Driven by the ads service subscription and writes straight into Model.AdModel and
        /// Model.TimeModel.
        /// </summary>
        private void OnAdvertEvent(AdvertEventData advertEventData)
        {
            switch (advertEventData.EventType)
            {
                case AdvertEventType.Progress:
                    UpdateAdProgress();
                    break;
                case AdvertEventType.AdStarted:
                    // Both labels reset to 00:00, and IsPlayingAd then stops UpdateVisibleProgress
                    // from overwriting them during the ad.
                    Model.TimeModel.StartTimeDescription = new TimeSpan(0, 0, 0).ToString(@"mm\:ss");
                    Model.TimeModel.EndTimeDescription = new TimeSpan(0, 0, 0).ToString(@"mm\:ss");
                    Model.AdModel.IsPlayingAd = true;
                    break;
                case AdvertEventType.AdInfo:
                    Model.AdModel.Title = advertEventData.Title;
                    Model.AdModel.Description = advertEventData.Description;
                    Model.AdModel.AdPosition = advertEventData.AdPosition;
                    Model.AdModel.TotalAds = advertEventData.TotalAds;
                    // The label only appears when both numbers are known; position 1 of 3 gives
                    // the localized text followed by " · 1/3".
                    if (Model.AdModel.AdPosition != null&& Model.AdModel.TotalAds != null)
                    {
                        Model.AdModel.AdPositionDescription = string.Format("{0} · {1}/{2}"
                            , stringsService.Format("sdk.adsInfo"), Model.AdModel.AdPosition, Model.AdModel.TotalAds);
                    }
                    break;
                case AdvertEventType.AdPaused:
                    break;
                case AdvertEventType.AdResumed:
                    break;
                case AdvertEventType.PlaybackStarted:
                    // A new AdModel clears IsPlayingAd and the ad info once content playback
                    // starts.
                    Model.AdModel = new AdModel();
                    break;
                case AdvertEventType.PlaybackEnded:
                    break;
            }
        }

        private void UpdateAdProgress()
        {
            var playbackInfo = baseAdsService.GetAdPlaybackInfo();
            // The ads service values are treated as seconds and converted to milliseconds, e.g.
            // 12.5 becomes 12500 ms, shown as 00:12.
            Model.AdModel.Duration = new TimeSpan(0, 0, 0, 0, (int)(playbackInfo.Duration * 1000));
            Model.AdModel.Progress = new TimeSpan(0, 0, 0, 0, (int)(playbackInfo.Progress * 1000));

            // During ads the end label shows the total ad duration, not the time remaining.
            Model.TimeModel.StartTimeDescription = Model.AdModel.Progress.ToString(@"mm\:ss");
            Model.TimeModel.EndTimeDescription = Model.AdModel.Duration.ToString(@"mm\:ss");
        }

        private void UpdateTimeModel(IPlayAssetModel tile)
        {
            string startTimeDescription;
            string endTimeDescription;

            // Live assets show the programme's start and stop clock times. Other assets start at
            // 00:00 with an empty end label, which UpdateVisibleProgress fills later.
            if (Model.VideoType == VideoType.Live)
            {
                Model.TimeModel.StartPositionSpan = null;

                startTimeDescription = DateUtil.DateTimeOffsetFormat(tile.Start, "HH:mm");
                endTimeDescription = DateUtil.DateTimeOffsetFormat(tile.Stop, "HH:mm");
            }
            else
            {
                var TimeShiftSeconds = Model.VideoType == VideoType.Recording ? timeshiftManager.StartTimeMinutesMargin * 60 : 0;
                // A nonzero StartPosition resumes there; otherwise recordings start at the margin
                // (5 minutes gives 300 s) and everything else at 0.
                Model.TimeModel.StartPositionSpan = new TimeSpan(0, 0, tile.StartPosition != 0 ? tile.StartPosition : TimeShiftSeconds);

                startTimeDescription = new TimeSpan(0, 0, 0).ToString(@"mm\:ss");
                endTimeDescription = string.Empty;
            }

            Model.TimeModel.StartTimeValue = tile.Start;
            Model.TimeModel.EndTimeValue = tile.Stop;

            Model.TimeModel.StartTimeDescription = startTimeDescription;
            Model.TimeModel.EndTimeDescription = endTimeDescription;
        }

        private void SetTrackersMetadata(IPlayAssetModel tile)
        {
            // ContentUrl is always sent empty. Live maps to Tv, VoD to VoD, and every other video
            // type to Timeshifted.
            trackersManager.SetMetadata(new TrackingMetadata
            {
                ChannelName = tile.ChannelName,
                Codename = tile.Codename,
                ContentUrl = string.Empty,
                DurationSeconds = tile.DurationSeconds,
                Genre = tile.Genre,
                IsNuragoEnabled = tile.IsNuragoEnabled,
                MainGenre = tile.MainGenre,
                Start = tile.Start,
                Stop = tile.Stop,
                Title = tile.Title,
                VideoType = Model.VideoType == VideoType.Live ? TrackingVideoType.Tv : Model.VideoType == VideoType.VoD ? TrackingVideoType.VoD : TrackingVideoType.Timeshifted
            });
        }

        private bool GetIsOnTextVisible()
        {
            var isOnTextVisible = true;

            // Only an empty title hides the text, since a null title makes the length comparison
            // false; nursing and promo players always hide it.
            if (Model.AssetDetails?.Title?.Length == 0 || Model.VideoType == VideoType.NursingPlayer || Model.VideoType == VideoType.PromoPlayer)
            {
                isOnTextVisible = false;
            }

            return isOnTextVisible;
        }

        private void SetupPlaybackNotification(IPlayAssetModel tile, IPlaybackNotification playbackNotification)
        {
            // The enabled flag is set before setup so the notification is created with the current
            // setting.
            playbackNotification.IsPlaybackNotificationEnabled = IsBackgroundPlaybackNotificationEnabled;
            playbackNotification.SetupPlaybackNotification(tile.Title);
        }
    }
}
