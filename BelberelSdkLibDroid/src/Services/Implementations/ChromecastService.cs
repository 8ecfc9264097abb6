/*
 * Controls Google Cast playback on Android. It binds to the current cast session's
 * RemoteMediaClient, loads DASH streams with optional license data, and republishes player state,
 * progress and session events through Rx subjects. Session events from the injected listener drive
 * binding (SetupConnection) and teardown (CleanOnEnd). Play calls go through PlayInternalAsync,
 * which works out the start position, title and image and then schedules the load on the UI
 * thread. Positions are kept in whole seconds; for Dynamic (live) media, AvailabilityStartTime
 * maps the receiver position to wall-clock and timeshift values. Client calls run later on the
 * activity's UI thread, so flags such as IsCastingMedia change after the calling method has
 * returned.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Android.Gms.Cast;
using Android.Gms.Cast.Framework;
using Android.Gms.Cast.Framework.Media;
using Android.Support.V7.App;
using Android.Views;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.Lib.Droid.Utils;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.Portable.Infrastructure;
using Java.Lang;
using Org.Json;
using Plugin.CurrentActivity;
using Object = Java.Lang.Object;

namespace Belberel.Sdk.Lib.Droid.Services.Implementations
{
    /// <summary>
    /// The service registers itself as both media-client listeners, so the same instance is passed
    /// to AddListener/RemoveListener and AddProgressListener/RemoveProgressListener.
    /// </summary>
    public class ChromecastService : Object, IDroidChromecastService, RemoteMediaClient.IListener, RemoteMediaClient.IProgressListener
    {
        private readonly AppSettings appSettings;

        private readonly ICastMetadataTranslatorService castMetadataTranslatorService;

        private readonly ICastAcquireContentManager castAcquireContentManager;

        private readonly IUserManager userManager;
        private readonly ICastSessionManagerListener castSessionManagerListener;
        private readonly IConfigurationContainer<BelberelSdkConfiguration> belberelSdkConfigurationContainer;

        /// <summary>
        /// Fed from the cast callbacks; completed and disposed in Dispose, after which subscribers
        /// receive no further values.
        /// </summary>
        private readonly Subject<CastPlayerState> onCastPlayerStatusUpdated = new Subject<CastPlayerState>();

        private readonly Subject<CastProgressData> onCastProgressUpdated = new Subject<CastProgressData>();

        private readonly Subject<CastSessionEventData> onCastSessionUpdated = new Subject<CastSessionEventData>();

        private SessionManager sessionManager;

        private RemoteMediaClient remoteMediaClient;

        private IDisposable onCastSessionUpdatedSubscriptionLocal;

        /// <summary>
        /// Used both as the progress callback interval in milliseconds and as the
        /// milliseconds-per-second factor when converting positions.
        /// </summary>
        private const long progressUpdaterIntervalMs = 1 * 1000;

        /// <summary>
        /// Last state published; OnStatusUpdated emits only when the state differs from this.
        /// CleanOnEnd resets it to Idle.
        /// </summary>
        private CastPlayerState currentCastPlayerState;

        /// <summary>
        /// True only when the constructor obtained the session manager and registered the listener
        /// without an exception.
        /// </summary>
        private readonly bool isChromecastSetUp;

        /// <summary>
        /// Remembers a connection seen at pause time so HandleOnAppResumed can still report it
        /// after the session has ended.
        /// </summary>
        private bool wasChromecastConnectedOnSleep;

        private bool disposed;

        /// <summary>
        /// Model.PlayerModel describes the media being cast; ResetVideoMetadata sets it to null,
        /// and several methods return early on null.
        /// </summary>
        public ChromecastModel Model { get; private set; } = new ChromecastModel();

        public ChromecastService(
            AppSettings appSettings,
            ICastMetadataTranslatorService castMetadataTranslatorService,
            ICastAcquireContentManager castAcquireContentManager,
            IUserManager userManager,
            ICastSessionManagerListener castSessionManagerListener,
            IConfigurationContainer<BelberelSdkConfiguration> belberelSdkConfigurationContainer,
            ISettingsManager settingsManager)
        {
            this.appSettings = appSettings;
            this.castMetadataTranslatorService = castMetadataTranslatorService;
            this.castAcquireContentManager = castAcquireContentManager;
            this.userManager = userManager;
            this.castSessionManagerListener = castSessionManagerListener;
            this.belberelSdkConfigurationContainer = belberelSdkConfigurationContainer;

            // Subscribed whether or not Cast is set up; without a session manager no session
            // events are expected, but the subscription still lives until Dispose.
            onCastSessionUpdatedSubscriptionLocal = this.castSessionManagerListener.OnCastSessionUpdated.Subscribe(HandleSessionStateChanged);

            // Requires the current activity to implement IChromecastActivity and report setup;
            // otherwise sessionManager stays null and SetupConnection never binds a client.
            if ((CrossCurrentActivity.Current.Activity as IChromecastActivity)?.IsChromecastSetUp ?? false)
            {
                try
                {
                    sessionManager = CastContext.GetSharedInstance(CrossCurrentActivity.Current.Activity).SessionManager;
                    // The injected listener is cast to the Android listener interface; any
                    // exception here is reported as critical and leaves isChromecastSetUp false.
                    sessionManager.AddSessionManagerListener((ISessionManagerListener)this.castSessionManagerListener);
                    isChromecastSetUp = true;
                }
                catch (System.Exception ex)
                {
                    ex.SendToSentry(ErrorLevel.Critical);
                }
            }
        }

        public DateTimeOffset? AvailabilityStartTime { get; set; }

        public string ChromecastDeviceName { get; protected set; }

        public string CurrentMediaCodename { get; protected set; }

        public string CurrentMediaUrl { get; protected set; }

        public long CurrentPosition { get; protected set; }

        public long Duration { get; protected set; }

        public bool IsChromecastFeatureAvailable
        {
            get
            {
                // A guest (not logged in) qualifies only when CanGuestPlay is set; for example,
                // logged out with CanGuestPlay false gives false, whatever the Chromecast flags
                // are.
                var isSdkProductionAndGuestNotLoggedIn = !userManager.IsLoggedIn && belberelSdkConfigurationContainer.Configuration.CanGuestPlay;
                var isSdkLoggedIn = userManager.IsLoggedIn;

                return isChromecastSetUp && belberelSdkConfigurationContainer.Configuration.IsChromecastEnabled &&
                       (isSdkProductionAndGuestNotLoggedIn || isSdkLoggedIn);
            }
        }

        public bool IsConnected { get; private set; }

        public bool IsCastingMedia { get; private set; }

        public IObservable<CastPlayerState> OnCastPlayerStatusUpdated => onCastPlayerStatusUpdated;

        public IObservable<CastProgressData> OnCastProgressUpdated => onCastProgressUpdated;

        public IObservable<CastSessionEventData> OnCastSessionUpdated => onCastSessionUpdated;

        /// <summary>
        /// Converts the receiver position into progress relative to the asset start. Example:
        /// availability 10:00:00 plus 3600 s gives 11:00:00, minus a start time of 10:30:00 gives
        /// 30 minutes.
        /// </summary>
        public TimeSpan GetTimeshiftedProgress()
        {
            if (!AvailabilityStartTime.HasValue || !Model.PlayerModel.TimeModel.StartTimeValue.HasValue)
            {
                return TimeSpan.Zero;
            }

            return AvailabilityStartTime.Value.AddSeconds(CurrentPosition) - Model.PlayerModel.TimeModel.StartTimeValue.Value;
        }

        public TimeSpan GetTimeShiftOffset()
        {
            if (Model.PlayerModel == null ||
                Model.PlayerModel.VideoType != VideoType.Dynamic ||
                !AvailabilityStartTime.HasValue ||
                !IsCastingMedia)
            {
                return TimeSpan.Zero;
            }

            // Measures how far playback lags behind now. Example: now 12:00:00 minus availability
            // 10:00:00 is 2 h; minus a position of 7000 s (1 h 56 m 40 s) gives 3 m 20 s.
            return DateTimeOffset.Now - AvailabilityStartTime.Value - new TimeSpan(0, 0, (int)CurrentPosition);
        }

        /// <summary>
        /// Returns whether a connection was active; the flag is only set here, never cleared.
        /// </summary>
        public bool HandleOnAppPaused()
        {
            if (IsConnected)
            {
                wasChromecastConnectedOnSleep = true;
                return true;
            }

            return false;
        }

        public bool HandleOnAppResumed()
        {
            // Consumes the flag set on pause, so a second resume returns true only if the service
            // is still connected.
            if (IsConnected || wasChromecastConnectedOnSleep)
            {
                wasChromecastConnectedOnSleep = false;
                return true;
            }

            return false;
        }

        public async Task PauseAsync()
        {
            if (!IsCastingMedia)
            {
                return;
            }

            try
            {
                // The pause is only scheduled on the UI thread; this method completes before the
                // receiver is asked to pause.
                RunOnUiThreadIgnoringErrors(() => remoteMediaClient?.PauseAsync());
            }
            catch (System.Exception)
            {
            }

            await Task.FromResult(0);
        }

        public async Task PlayStreamAsync(string streamUrl, PlayerModel playerModel, CastStartPositionData castStartPositionData = null)
        {
            await PlayInternalAsync(streamUrl, null, playerModel, castStartPositionData);
            // Set after PlayInternalAsync returns, which can be before the scheduled load has run.
            // An empty codename, not null, marks a direct URL stream.
            CurrentMediaCodename = string.Empty;
            CurrentMediaUrl = streamUrl;
        }

        public async Task PlayStreamAsync(
            string streamUrl,
            string licenseUrl,
            string customData,
            PlayerModel playerModel,
            CastStartPositionData castStartPositionData = null)
        {
            // License data is sent only when both the license URL and the custom data are
            // non-blank; otherwise customData is null.
            await PlayInternalAsync(streamUrl, CreateCastCustomDataJson(licenseUrl, customData), playerModel, castStartPositionData);
            CurrentMediaCodename = string.Empty;
            CurrentMediaUrl = streamUrl;
        }

        public async Task PlayStreamByCodenameAsync(string codename, PlayerModel playerModel, CastStartPositionData castStartPositionData = null)
        {
            // A null result plays nothing and leaves the current media properties unchanged.
            var castDrmData = await castAcquireContentManager.CallCastAcquireContentAsync(codename);

            if (castDrmData == null)
            {
                return;
            }

            await PlayInternalAsync(
                castDrmData.MpegDashUrl,
                CreateCastCustomDataJson(castDrmData.WidevineLicenseUrl, castDrmData.WidevineCustomData),
                playerModel,
                castStartPositionData);

            CurrentMediaCodename = codename;
            CurrentMediaUrl = castDrmData.MpegDashUrl;
        }

        public async Task ResumeAsync()
        {
            if (!IsCastingMedia)
            {
                return;
            }

            try
            {
                RunOnUiThreadIgnoringErrors(() => remoteMediaClient?.PlayAsync());
            }
            catch (System.Exception)
            {
            }

            await Task.FromResult(0);
        }

        public void Seek(long position)
        {
            if (Model.PlayerModel == null)
            {
                return;
            }

            // For Dynamic media the position is in seconds from the asset start and is mapped
            // through the availability time; for other media it is seconds from the beginning of
            // the stream.
            if (Model.PlayerModel.VideoType == VideoType.Dynamic)
            {
                SetTimeshiftedProgress(new TimeSpan(0, 0, (int)position));
            }
            else
            {
                SeekInternal(position);
            }
        }

        /// <summary>
        /// Unregisters both listeners but keeps the client field; SetupConnection re-adds the
        /// status listener only when that field is null.
        /// </summary>
        public void CleanOnEnd()
        {
            remoteMediaClient?.RemoveListener(this);
            remoteMediaClient?.RemoveProgressListener(this);

            ResetVideoMetadata();
            currentCastPlayerState = CastPlayerState.Idle;
            IsConnected = false;
            ChromecastDeviceName = string.Empty;
        }

        public MediaRouteButton CreateMediaRouteButton()
        {
            // The route button icon is tinted white before it is attached to the inflated button.
            var drawable = ColorCastUtil.GetMediaRouteButtonDrawable(CrossCurrentActivity.Current.Activity);
            Android.Support.V4.Graphics.Drawable.DrawableCompat.SetTint(drawable, (int)Android.Graphics.Color.White);

            var mediaRouteButton = (MediaRouteButton)LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.chromecast_media_route_button, null);
            mediaRouteButton.SetRemoteIndicatorDrawable(drawable);
            CastButtonFactory.SetUpMediaRouteButton(CrossCurrentActivity.Current.Activity.ApplicationContext, mediaRouteButton);

            // Binds to a session that may already exist, so the button and the service state agree
            // at creation.
            SetupConnection();

            return mediaRouteButton;
        }

        #region Chromecast events

        public void OnProgressUpdated(long progressMs, long durationMs)
        {
            // Integer division turns milliseconds into whole seconds: 65400 ms becomes 65 and
            // 3600999 ms becomes 3600.
            CurrentPosition = progressMs / progressUpdaterIntervalMs;
            Duration = durationMs / progressUpdaterIntervalMs;

            // May fix AvailabilityStartTime from the first positive position of a live stream.
            CalculateAvailabilityStartTime();

            onCastProgressUpdated.OnNext(new CastProgressData { Duration = Duration, Progress = CurrentPosition });
        }

        public void OnAdBreakStatusUpdated()
        {
            // This method was left intentionally empty
        }

        public void OnMetadataUpdated()
        {
            // This method was left intentionally empty
        }

        public void OnPreloadStatusUpdated()
        {
            // This method was left intentionally empty
        }

        public void OnQueueStatusUpdated()
        {
            // This method was left intentionally empty
        }

        public void OnSendingRemoteMediaRequest()
        {
            // This method was left intentionally empty
        }

        public void OnStatusUpdated()
        {
            // The SDK's integer player state is cast directly, so CastPlayerState values must
            // match the SDK constants.
            var playerState = (CastPlayerState)remoteMediaClient.PlayerState;

            if (currentCastPlayerState != playerState)
            {
                onCastPlayerStatusUpdated.OnNext(playerState);
                currentCastPlayerState = playerState;

                // VOD end is checked only on a transition into Buffering, using the last progress
                // values.
                if (playerState == CastPlayerState.Buffering)
                {
                    CheckVodEnded();
                }
            }
        }

        #endregion Chromecast events

        #region Helpers

        // Runs a call on the cast client on the UI thread. An error there is dropped, as the callers drop one from
        // scheduling it; thrown from the async lambda it would end the process. A null task (no client) does nothing.
        private static void RunOnUiThreadIgnoringErrors(Func<Task> action)
        {
            // The action runs later on the UI thread; the caller returns without waiting, so code
            // after the call cannot rely on its effect.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(async () =>
            {
                try
                {
                    await (action() ?? Task.CompletedTask);
                }
                catch (System.Exception)
                {
                }
            });
        }

        private void CalculateAvailabilityStartTime()
        {
            if (Model.PlayerModel != null && Model.PlayerModel.VideoType == VideoType.Dynamic)
            {
                // Estimated once per media, until ResetVideoMetadata clears it. Example: at
                // 12:00:00 with position 600 s, the availability time becomes 11:50:00. An empty
                // codename passes the null check.
                if (!AvailabilityStartTime.HasValue && CurrentPosition > 0 && IsCastingMedia && CurrentMediaCodename != null)
                {
                    AvailabilityStartTime = DateTimeOffset.Now.AddSeconds(-CurrentPosition);
                }
            }
        }

        private void CheckVodEnded()
        {
            if (Model.PlayerModel != null && Model.PlayerModel.VideoType != VideoType.Dynamic)
            {
                // The one-second margin covers positions truncated to whole seconds. Example:
                // duration 3600 and position 3599 counts as ended.
                if (IsCastingMedia && CurrentPosition >= Duration - 1)
                {
                    onCastPlayerStatusUpdated.OnNext(CastPlayerState.Ended);
                    // Clearing IsCastingMedia here stops later Buffering transitions from
                    // reporting Ended again for the same media.
                    ResetVideoMetadata();
                }
            }
        }

        /// <summary>
        /// Clears only per-media state; the connection, device name and bound client are kept.
        /// </summary>
        private void ResetVideoMetadata()
        {
            IsCastingMedia = false;
            Model.PlayerModel = null;
            CurrentMediaCodename = string.Empty;
            CurrentMediaUrl = string.Empty;
            AvailabilityStartTime = null;
            Duration = 0;
            CurrentPosition = 0;
        }

        /// <summary>
        /// async void because it is an observer callback; the trailing await completes
        /// synchronously.
        /// </summary>
        private async void HandleSessionStateChanged(CastSessionEventData castSessionEventData)
        {
            switch (castSessionEventData.CastSessionEventType)
            {
                case CastSessionEventType.SessionEnded:
                    // Listeners are removed before the client reference is dropped so no further
                    // callbacks reach this instance.
                    CleanOnEnd();
                    CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
                    {
                        remoteMediaClient?.Dispose();
                    });

                    // Clearing the field lets SetupConnection bind the next session's client.
                    remoteMediaClient = null;
                    break;

                case CastSessionEventType.SessionCreated:
                case CastSessionEventType.SessionResumed:
                    // Both new and resumed sessions rebind the client and refresh IsCastingMedia.
                    SetupConnection();
                    break;

                default:
                    break;
            }

            // Subscribers are notified after IsConnected and the device name have been updated,
            // though IsCastingMedia may still change later on the UI thread.
            onCastSessionUpdated.OnNext(castSessionEventData);
            await Task.FromResult(0);
        }

        protected async Task PlayInternalAsync(
            string streamUrl,
            JSONObject customData,
            PlayerModel playerModel,
            CastStartPositionData castStartPositionData)
        {
            // If no session is active the client stays null and the whole method does nothing.
            SetupConnection();

            if (remoteMediaClient != null)
            {
                // Progress reports stop while the new media loads; the listener is added again
                // once the load finishes.
                remoteMediaClient.RemoveProgressListener(this);
                // Must be set before SetCastStartPositionDataAsync, which reads and updates
                // Model.PlayerModel.
                Model.PlayerModel = playerModel;

                await SetCastStartPositionDataAsync(castStartPositionData, streamUrl);

                try
                {
                    var startPosition = 0L;
                    var title = string.Empty;

                    if (playerModel?.AssetDetails != null)
                    {
                        var isDynamic = playerModel.VideoType == VideoType.Dynamic;
                        title = isDynamic ? playerModel.AssetDetails.ChannelName : playerModel.AssetDetails.Title;
                        // The start position is in milliseconds. Without AssetDetails, the title
                        // stays empty and the start is 0 even if StartPositionSpan was set;
                        // without a span, Dynamic media uses the fixed constant and VOD uses 0.
                        startPosition = (long?)playerModel.TimeModel.StartPositionSpan?.TotalMilliseconds ?? (isDynamic ? 9007199254740991L : 0L);
                    }

                    var castImageUrl = playerModel?.AssetDetails?.CastImage;

                    // The channel icon is a fallback for a missing cast image, and only that
                    // fallback gets the query suffix.
                    if (string.IsNullOrWhiteSpace(castImageUrl))
                    {
                        castImageUrl = playerModel?.AssetDetails?.ChannelIcon;
                        if (!string.IsNullOrWhiteSpace(castImageUrl))
                        {
                            castImageUrl += "?m=resize&w=300&h=300";
                        }
                    }

                    // Content type is DASH and stream type is buffered for both live and VOD
                    // media.
                    var mediaInfo = new MediaInfo.Builder(streamUrl)
                        .SetContentType("application/dash+xml")
                        .SetMetadata(castMetadataTranslatorService.Translate(new CastMetadata
                        {
                            Title = title,
                            ImagesUrls = new string[] { castImageUrl }
                        }))
                        .SetStreamType(MediaInfo.StreamTypeBuffered)
                        .Build();

                    RunOnUiThreadIgnoringErrors(async () =>
                   {
                       // The client is read again when the action runs, because the session may
                       // have ended between scheduling and execution.
                       var client = remoteMediaClient;
                       if (client == null)
                       {
                           return;
                       }

                       await client.LoadAsync(mediaInfo, true, startPosition, customData);
                       // IsCastingMedia reflects whether the receiver reports a media session
                       // after the load.
                       IsCastingMedia = client.HasMediaSession;

                       remoteMediaClient?.AddProgressListener(this, progressUpdaterIntervalMs);
                   });
                    // Returning inside the try means exceptions from metadata translation or
                    // MediaInfo building are swallowed; the caller cannot tell whether playback
                    // started.
                    return;
                }
                catch (System.Exception)
                {
                }
            }
        }

        private async Task SetCastStartPositionDataAsync(CastStartPositionData castStartPositionData, string streamUrl)
        {
            // Clearing the time stops an availability time from earlier media being reused;
            // StartPositionSpan is left unchanged.
            if (castStartPositionData == null)
            {
                AvailabilityStartTime = null;
                return;
            }

            var dashManifestHandler = new DashManifestHandler();

            // The manifest is downloaded only when start position data is supplied.
            await dashManifestHandler.LoadManifestAsync(streamUrl);

            var test = dashManifestHandler.GetAvailabilityStartTime();

            // PROD-7902: Chromecast device doesn't seek correct position (DASH manifest logic) (wrong time re-calculation in Chromecast device for DASHed channels during timeshift mode)
            if (Model.PlayerModel.VideoType == VideoType.Dynamic && test.HasValue)
            {
                AvailabilityStartTime = dashManifestHandler.GetAvailabilityStartTime();
                // Example: now 12:00:00, manifest availability 10:00:00 and an offset of -300 s
                // give 12:00:00 - 09:55:00, a start span of 2 h 5 m.
                var time = DateTimeOffset.Now - test.Value.AddSeconds(castStartPositionData.TimeshiftOffsetSeconds); // Note: adding seconds due to receiving negative values
                Model.PlayerModel.TimeModel.StartPositionSpan = time;
            }
            else if (Model.PlayerModel.VideoType != VideoType.Dynamic)
            {
                // For VOD the start is the saved progress in seconds. Dynamic media without a
                // manifest time keeps its existing span.
                Model.PlayerModel.TimeModel.StartPositionSpan = new TimeSpan(0, 0, castStartPositionData.Progress);
            }
        }

        private void SeekInternal(long positionSeconds)
        {
            // Seeks are dropped when nothing is casting, so seeks made before a load finishes have
            // no effect.
            if (!IsCastingMedia)
            {
                return;
            }

            try
            {
                // Seconds become milliseconds for the client: 90 s is sent as 90000.
                RunOnUiThreadIgnoringErrors(
                    () => remoteMediaClient?.SeekAsync(positionSeconds * progressUpdaterIntervalMs));
            }
            catch (System.Exception)
            {
            }
        }

        private JSONObject CreateCastCustomDataJson(string licenseUrl, string customData)
        {
            JSONObject customDataJson = null;

            if (!string.IsNullOrWhiteSpace(licenseUrl) && !string.IsNullOrWhiteSpace(customData))
            {
                // The single-quoted text is parsed by org.json; both values are inserted verbatim
                // into the JSON string.
                customDataJson = new JSONObject($"{{'licenseUrl': '{licenseUrl}', 'licenseCustomData': '{customData}'}}");
            }

            return customDataJson;
        }

        private void SetTimeshiftedProgress(TimeSpan assetProgress)
        {
            if (!AvailabilityStartTime.HasValue || !Model.PlayerModel.TimeModel.StartTimeValue.HasValue)
            {
                return;
            }

            // Example: start time 10:30:00 plus 600 s progress minus availability 10:00:00 gives
            // 40 minutes, so the seek is to 2400 s.
            Model.PlayerModel.TimeshiftModel.IsInTimeShiftMode = true;
            var milisecondsToSeek = Model.PlayerModel.TimeModel.StartTimeValue.Value + assetProgress - AvailabilityStartTime.Value;
            SeekInternal((long)milisecondsToSeek.TotalSeconds);
        }

        private void SetupConnection()
        {
            // The client is bound and the status listener added only once per session; the fields
            // stay until the session ends.
            if (remoteMediaClient == null)
            {
                if (sessionManager?.CurrentCastSession != null)
                {
                    remoteMediaClient = sessionManager.CurrentCastSession.RemoteMediaClient;
                    ChromecastDeviceName = sessionManager.CurrentCastSession.CastDevice?.FriendlyName;
                    IsConnected = true;
                    remoteMediaClient?.AddListener(this);
                }
            }

            // Refreshed on every call, but on the UI thread, so the new value is not visible when
            // this method returns.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() => { IsCastingMedia = remoteMediaClient?.HasMediaSession == true; });
        }

        #endregion Helpers

        #region IDisposable implementation

        /// <summary>
        /// Runs its cleanup once. Completing the subjects sends OnCompleted to subscribers before
        /// they are disposed, and the session listener is unregistered and then disposed. The base
        /// Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    onCastSessionUpdatedSubscriptionLocal?.Dispose();
                    onCastSessionUpdatedSubscriptionLocal = null;

                    onCastPlayerStatusUpdated?.OnCompleted();
                    onCastPlayerStatusUpdated?.Dispose();

                    onCastProgressUpdated?.OnCompleted();
                    onCastProgressUpdated?.Dispose();

                    onCastSessionUpdated?.OnCompleted();
                    onCastSessionUpdated?.Dispose();

                    sessionManager?.RemoveSessionManagerListener((ISessionManagerListener)castSessionManagerListener);
                    ((IDisposable)castSessionManagerListener).Dispose();
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable implementation
    }
}
