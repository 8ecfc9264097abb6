/*
 * Drives ExoPlayer playback for the SDK. PlayAsync and PlayDrmAsync record the URL, start
 * position, live flag and DRM settings. InitializePlayer then builds the player, track selector,
 * renderers and DRM session manager once, and SetPlayList prepares a DASH or progressive source,
 * optionally merged with external subtitles and wrapped in an ads source. Player callbacks arrive
 * through the listener methods and become state changes, ready notices and track lists on the
 * lazily resolved controller. ReleasePlayer saves the window, position and play intent, so a later
 * InitializePlayer, from OnResumeAsync or error recovery, seeks back to that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Text;
using Android.Views;
using Autofac;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.Drm;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Ads;
using Com.Google.Android.Exoplayer2.Source.Dash;
using Com.Google.Android.Exoplayer2.Source.Dash.Manifest;
using Com.Google.Android.Exoplayer2.Trackselection;
using Com.Google.Android.Exoplayer2.UI;
using Com.Google.Android.Exoplayer2.Upstream;
using Dordenor.Player.Plugins.Abstractions.Data;
using Dordenor.Player.Plugins.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Exoplayer2;
using Belberel.Sdk.Lib.Droid.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
    /// <summary>
    /// One instance is both the ExoPlayer event listener it registers on the player it creates and
    /// the media source factory handed to the ads service, so ad media is built through the same
    /// BuildMediaSource path as content.
    /// </summary>
    public class DroidPlayerLogic : Java.Lang.Object, IPlayerEventListener, IPlayerLogic, AdsMediaSource.IMediaSourceFactory
    {
        /// <summary>
        /// Static and shared by every instance: it feeds the adaptive track selection factory and
        /// the metered data source factories, so bandwidth estimates carry over between players.
        /// </summary>
        private static readonly DefaultBandwidthMeter bandwidthMeter;
        /// <summary>
        /// Installed as the process-wide Java cookie handler by the constructor; it accepts cookies
        /// only from the original server.
        /// </summary>
        private static readonly Java.Net.CookieManager defaultCookieManager;
        /// <summary>
        /// Fallback live presentation delay in seconds, returned when the DASH manifest gives none.
        /// </summary>
        private static readonly int defaultPresentationDelay;

        private Handler mainHandler;
        private DroidEventLogger eventLogger;
        private PlayerView playerView;
        private readonly DataSourceFactoryUtil dataSourceFactoryUtil;
        private readonly IDataSourceFactory mediaDataSourceFactory;
        protected SimpleExoPlayer player;
        private DefaultTrackSelector trackSelector;
        private TrackSelectionHelper trackSelectionHelper;
        /// <summary>
        /// Set whenever an error is handled; while it is set, position discontinuities refresh the
        /// resume position. SetPlayList clears it after preparing.
        /// </summary>
        private bool inErrorState;
        /// <summary>
        /// Applied to PlayWhenReady when a player is created. ReleasePlayer copies the released
        /// player's PlayWhenReady into it, so a stream paused before sleep stays paused after
        /// resume.
        /// </summary>
        private bool shouldAutoPlay;
        /// <summary>
        /// Window index for the resume seek on the next prepare; -1, set by ClearResumePosition,
        /// means there is no resume position.
        /// </summary>
        private int resumeWindow;
        /// <summary>
        /// Content position in milliseconds saved by UpdateResumePosition; for live streams
        /// SetPlayList first subtracts the time spent paused.
        /// </summary>
        private long resumePosition;
        /// <summary>
        /// Volume saved by Mute and restored by Unmute; null until Mute has run on an existing
        /// player.
        /// </summary>
        private float? volmueBeforeMute;
        private string videoUrl;
        private string customData;
        private string licenseUrl;
        private Java.Util.UUID drmSchemeUuid;
        /// <summary>
        /// Requested start position in milliseconds; SetPlayList applies it once for non-live
        /// streams and then resets it to zero.
        /// </summary>
        private long initialPlayerPosition;
        /// <summary>
        /// Content duration in whole seconds, refreshed by UpdateContentDuration only while no ad
        /// is playing.
        /// </summary>
        private long contentDuration;
        /// <summary>
        /// True between the ads service's content-pause and content-resume events; while it is
        /// true, OnPlayerStateChanged reports nothing.
        /// </summary>
        private bool isPlayingAd;
        /// <summary>
        /// Pairs of external subtitle URL and display name that BuildMediaSource merges into DASH
        /// sources.
        /// </summary>
        private List<Tuple<string, string>> subtitlesInfo;
        /// <summary>
        /// Makes OnReadyToPlay fire only on the first ready state of each player; ReleasePlayer
        /// resets it.
        /// </summary>
        protected bool isReadyToPlay;
        private bool isLive;
        private IDisposable onAdvertEventSubscription;
        /// <summary>
        /// Resolution of the controller is deferred until a method first reads PlayerController.
        /// </summary>
        private readonly Lazy<IPlayerController> lazyPlayerController;
        private readonly IPlayerErrorHandler playerErrorHandler;
        private readonly ITrackersManager trackersManager;
        private readonly IDroidPlayerViewLayer droidPlayerViewLayer;
        private readonly IErrorParser errorParser;
        private readonly IExoPlayerViewProvider exoPlayerViewProvider;
        private readonly AudioManager.IOnAudioFocusChangeListener onAudioFocusChangeListener;
        private readonly IDroidAdsService droidAdsService;
        private readonly AudioManager audioManager;
        /// <summary>
        /// When the resume position was last saved; SetPlayList uses it to move a live resume
        /// position back by the paused time and then resets it to default.
        /// </summary>
        private DateTimeOffset timeWhenPaused;
        /// <summary>
        /// Track groups last reported to the controller, used by OnTracksChanged to skip repeat
        /// callbacks; cleared by each PlayAsync and each release.
        /// </summary>
        private TrackGroupArray lastTrackGroups;

        private IPlayerController PlayerController => lazyPlayerController.Value;

        /// <summary>
        /// Runs once per process, so every instance shares one bandwidth meter and one cookie
        /// manager.
        /// </summary>
        static DroidPlayerLogic()
        {
            bandwidthMeter = new DefaultBandwidthMeter();
            defaultPresentationDelay = 25;
            defaultCookieManager = new Java.Net.CookieManager();
            defaultCookieManager.SetCookiePolicy(Java.Net.CookiePolicy.AcceptOriginalServer);
        }

        /// <summary>
        /// Needs a current activity, because its base context builds the data source utility and
        /// its audio service is looked up here. The ads service is optional; when it is not
        /// registered it stays null, and no ad source is ever built. The resume position starts
        /// cleared and auto-play starts on.
        /// </summary>
        public DroidPlayerLogic(
            AppSettings appSettings,
            IDroidPlayerViewLayer droidPlayerViewLayer,
            IPlayerErrorHandler playerErrorHandler,
            Lazy<IPlayerController> lazyPlayerController,
            ITrackersManager trackersManager,
            IErrorParser errorParser,
            IExoPlayerViewProvider exoPlayerViewProvider,
            AudioManager.IOnAudioFocusChangeListener onAudioFocusChangeListener,
            ILifetimeScope scope)
        {
            this.lazyPlayerController = lazyPlayerController;
            this.playerErrorHandler = playerErrorHandler;
            this.trackersManager = trackersManager;
            this.droidPlayerViewLayer = droidPlayerViewLayer;
            this.errorParser = errorParser;
            this.exoPlayerViewProvider = exoPlayerViewProvider;
            this.onAudioFocusChangeListener = onAudioFocusChangeListener;
            droidAdsService = scope.ResolveOptional<IDroidAdsService>();
            dataSourceFactoryUtil = new DataSourceFactoryUtil(appSettings.AppName ?? string.Empty, CrossCurrentActivity.Current.Activity.BaseContext);
            shouldAutoPlay = true;
            ClearResumePosition();
            // This metered factory serves media chunks, progressive files and subtitles; manifest
            // and licence requests build their own factories without the meter.
            mediaDataSourceFactory = BuildDataSourceFactory(true);
            // Replaces the global handler only when a different one is installed, so repeated
            // construction keeps the one shared manager.
            if (Java.Net.CookieHandler.Default != defaultCookieManager)
            {
                Java.Net.CookieHandler.Default = defaultCookieManager;
            }

            // Null when the service is not an AudioManager, in which case GetAudioFocus does
            // nothing.
            audioManager = CrossCurrentActivity.Current.Activity.GetSystemService(Context.AudioService) as AudioManager;
        }

        public bool IsPlaying { get; set; }

        public PlaybackData PlaybackData { get; set; }

        /// <summary>
        /// Fetches the view from the provider and hands it to the view layer with built-in controls
        /// off and a relayout requested. Returns null when no view is available. InitializePlayer
        /// calls it when the layer has no view yet.
        /// </summary>
        public IPlayerViewLayer GetStreamLayer()
        {
            playerView = exoPlayerViewProvider.GetExoPlayerView();
            if (playerView == null)
            {
                return null;
            }

            playerView.UseController = false;
            playerView.RequestFocus();
            playerView.SetClipChildren(false);
            droidPlayerViewLayer.LayerView = playerView;
            droidPlayerViewLayer.Relayout = true;
            return droidPlayerViewLayer;
        }

        public async Task DestroyAsync()
        {
            // Stopped is reported first, so the controller hears it while the ads service and
            // player still exist.
            await PlayerController.OnPlayerStateChangedAsync(PlayerState.Stopped, false);
            droidAdsService?.Release();
            isPlayingAd = false;
            ReleasePlayer();
        }

        /// <summary>
        /// Without an ads service this returns an empty info object.
        /// </summary>
        public AdPlaybackInfo GetAdPlaybackInfo()
        {
            return droidAdsService?.GetAdPlaybackInfo() ?? new AdPlaybackInfo();
        }

        /// <summary>
        /// Buffered position in whole seconds; 0 when there is no player or the position is unset.
        /// </summary>
        public long GetBufferedProgress()
        {
            if (player == null)
            {
                return 0L;
            }

            return ConvertToSeconds(player.BufferedPosition);
        }

        /// <summary>
        /// Refreshes the cached duration first. While an ad plays, the last content duration is
        /// returned rather than the ad's.
        /// </summary>
        public long GetDuration()
        {
            UpdateContentDuration();
            return contentDuration;
        }

        public void Mute()
        {
            if (player == null)
            {
                return;
            }

            // Saves the current volume, for example 0.8, so Unmute can restore it after the volume
            // drops to 0.
            if (player.Volume > 0f)
            {
                volmueBeforeMute = player.Volume;
            }

            player.Volume = 0f;
        }

        public void Unmute()
        {
            if (player == null || !volmueBeforeMute.HasValue)
            {
                return;
            }

            player.Volume = volmueBeforeMute.Value;
        }

        /// <summary>
        /// ContentPosition leaves out ad time, and integer division truncates: 90500 ms gives 90.
        /// </summary>
        public long GetProgress()
        {
            UpdateContentDuration();
            if (player == null)
            {
                return 0L;
            }

            return player.ContentPosition / 1000L;
        }

        /// <summary>
        /// For live streams, uses CurrentPosition within the current window, converted to whole
        /// seconds.
        /// </summary>
        public long GetProgressForLive()
        {
            if (player == null)
            {
                return 0L;
            }

            return ConvertToSeconds(player.CurrentPosition);
        }

        /// <summary>
        /// Returns the DASH manifest's suggested delay when one is set, for example 12000 ms gives
        /// 12. Otherwise, or for non-DASH or absent players, it returns the default of 25.
        /// </summary>
        public long GetSuggestedPresentationDelay()
        {
            long presentationDelay = defaultPresentationDelay;
            if (player?.CurrentManifest is DashManifest manifest && manifest.SuggestedPresentationDelayMs != C.TimeUnset)
            {
                presentationDelay = ConvertToSeconds(manifest.SuggestedPresentationDelayMs);
            }

            return presentationDelay;
        }

        /// <summary>
        /// Maps C.TimeUnset to 0 so callers never see the sentinel; any other value is truncated
        /// from milliseconds to seconds.
        /// </summary>
        private long ConvertToSeconds(long time)
        {
            if (time == C.TimeUnset)
            {
                return 0L;
            }

            return time / 1000L;
        }

        /// <summary>
        /// Delegates to the track selection helper, which exists only while a player is
        /// initialized.
        /// </summary>
        public void HideSubtitles()
        {
            trackSelectionHelper.HideSubtitles();
        }

        public async Task PlayAsync(string url, StreamType streamType, TimeSpan? startPosition)
        {
            lastTrackGroups = null;
            videoUrl = url;
            // Convert.ToInt64 rounds the seconds before scaling, so a start of 12.7 s becomes
            // 13000 ms.
            initialPlayerPosition = Convert.ToInt64(startPosition?.TotalSeconds ?? 0d) * 1000L;
            // May download the DASH manifest when the stream type is Unknown, so this await can
            // wait on the network.
            isLive = await CheckIsLiveAsync(streamType, url);
            // An existing player is stopped and its saved position cleared, so the new URL starts
            // from its own start position and not the old stream's.
            if (player != null)
            {
                await StopAsync();
                ClearResumePosition();
            }

            // Forced back to true because ReleasePlayer may have copied a paused state into it.
            shouldAutoPlay = true;
            InitializePlayer();
        }

        /// <summary>
        /// GetDrmSchemeUuid throws for unsupported systems before any field changes. The stored
        /// settings are read by SetDrmSessionManager when PlayAsync builds the new player.
        /// </summary>
        public async Task PlayDrmAsync(string url, DrmSystemType type, string videoLicenseUrl, string videoCustomData, StreamType streamType, TimeSpan? startPosition)
        {
            drmSchemeUuid = GetDrmSchemeUuid(type);
            licenseUrl = videoLicenseUrl;
            customData = videoCustomData;
            await PlayAsync(url, streamType, startPosition);
        }

        public void Pause()
        {
            if (player == null)
            {
                return;
            }

            // PlayWhenReady is set on the UI thread, where the view was bound to the player; the
            // resulting state arrives through OnPlayerStateChanged.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(() => player.PlayWhenReady = false);
        }

        public void Resume()
        {
            if (player == null)
            {
                return;
            }

            CrossCurrentActivity.Current.Activity.RunOnUiThread(() => player.PlayWhenReady = true);
        }

        public void SelectAudioTrack(int index)
        {
            // Track choices are delegated to the helper built in InitializePlayer.
            trackSelectionHelper.SelectAudio(index);
        }

        public void SelectAutomaticQuality()
        {
            trackSelectionHelper.SelectAutomaticQuality();
        }

        public void SelectQuality(int index)
        {
            trackSelectionHelper.SelectQuality(index);
        }

        public void SelectSubtitles(int index)
        {
            trackSelectionHelper.SelectSubtitles(index);
        }

        public void SetExternalSubtitlesSource(IEnumerable<MediaTrackResult> mediaTracks)
        {
            // Keeps only subtitle tracks with a URL. When none qualify, the previous list is left
            // as it was. The list is used by the next DASH source that is built.
            var subtitleTracks = mediaTracks.Where(t => t.Type == MediaTrackType.Subtitles && !string.IsNullOrWhiteSpace(t.Url));
            if (subtitleTracks != null && subtitleTracks.Any())
            {
                subtitlesInfo = subtitleTracks.Select(t => new Tuple<string, string>(t.Url, t.DisplayName))?.ToList();
            }
        }

        public void SetProgress(float time)
        {
            // Seconds are rounded before scaling, so 42.6 seeks to 43000 ms. Ignored when there is
            // no player.
            player?.SeekTo(Convert.ToInt64(time) * 1000L);
        }

        public async Task StopAsync()
        {
            await PlayerController.OnPlayerStateChangedAsync(PlayerState.Stopped, false);
            // Release saves the play intent and resume position, so a later InitializePlayer
            // without PlayAsync resumes there.
            ReleasePlayer();
        }

        public void OnSizeChanged(string currentPlayerState)
        {
        }

        /// <summary>
        /// Reports Paused rather than Stopped and releases the player. ReleasePlayer keeps the
        /// window, position and play intent, so OnResumeAsync rebuilds the player at the same
        /// point.
        /// </summary>
        public virtual async Task OnSleepAsync()
        {
            await PlayerController.OnPlayerStateChangedAsync(PlayerState.Paused, false);
            ReleasePlayer();
        }

        public virtual async Task OnResumeAsync()
        {
            // Rebuilds the player from the stored URL, DRM settings and resume position, and
            // prepares the source again.
            InitializePlayer();
            await Task.FromResult(0);
        }

        public void OnLoadingChanged(bool isLoading)
        {
        }

        public void OnPlaybackParametersChanged(PlaybackParameters playbackParameters)
        {
        }

        public void OnPlayerError(ExoPlaybackException e)
        {
            // The wrapped cause, not the ExoPlaybackException itself, is what the error parser and
            // the type checks in HandlePlayerError see.
            HandlePlayerError((Java.Lang.Exception)e.Cause);
        }

        public virtual async void OnPlayerStateChanged(bool playWhenReady, int playbackState)
        {
            PlayerState? playerState = null;
            // The numbers are ExoPlayer playback states: 1 idle, 2 buffering, 3 ready, 4 ended.
            switch (playbackState)
            {
                case 2:
                    playerState = PlayerState.Buffering;
                    break;
                case 4:
                    IsPlaying = false;
                    // Reaching the end of a live stream reports no state; only on-demand content
                    // reports Finished.
                    if (!isLive)
                    {
                        playerState = PlayerState.Finished;
                    }
                    break;
                case 1:
                    IsPlaying = false;
                    break;
                case 3:
                    // The first ready state after a player is built sends OnReadyToPlay once.
                    // Later ready states report only Playing or Paused, following PlayWhenReady.
                    if (!isReadyToPlay)
                    {
                        PlayerController.OnReadyToPlay();
                        isReadyToPlay = true;
                    }

                    IsPlaying = playWhenReady;
                    playerState = playWhenReady ? PlayerState.Playing : PlayerState.Paused;
                    break;
            }

            // Nothing is reported while an ad plays; OnAdvertEvent reports the ad-related states
            // itself.
            if (playerState.HasValue && !isPlayingAd)
            {
                await PlayerController.OnPlayerStateChangedAsync(playerState.Value, false);
            }
        }

        public void OnPositionDiscontinuity(int reason)
        {
            // After an error, the resume position follows each discontinuity, so a reinitialized
            // player seeks to the latest point.
            if (inErrorState)
            {
                UpdateResumePosition();
            }
        }

        public void OnRepeatModeChanged(int repeatMode)
        {
        }

        public void OnTimelineChanged(Timeline timeline, Java.Lang.Object manifest)
        {
        }

        public void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections)
        {
            // Callbacks that arrive before a track selector exists are ignored.
            if (trackSelector == null)
            {
                return;
            }

            // A callback is skipped when its group count matches the previous one and its first
            // groups hash alike, so the controller hears only about changed track lists.
            if (lastTrackGroups != null
                && lastTrackGroups.Length == trackGroups.Length
                && trackGroups.Length > 0
                && lastTrackGroups.Get(0).GetHashCode() == trackGroups.Get(0).GetHashCode())
            {
                return;
            }

            lastTrackGroups = trackGroups;
            var mappedTrackInfo = trackSelector.CurrentMappedTrackInfo;
            // Tracks come back keyed by ExoPlayer track type. Text and audio tracks are sent as
            // names, and video tracks as the QualityModel each one carries.
            Dictionary<int, List<TrackData>> tracks = trackSelectionHelper.RetrieveTracks(mappedTrackInfo);

            PlayerController.OnTracksLoaded(
                tracks[C.TrackTypeText]?.Select(t => t.TrackName).ToList() ?? Enumerable.Empty<string>(),
                tracks[C.TrackTypeAudio]?.Select(a => a.TrackName).ToList() ?? Enumerable.Empty<string>(),
                tracks[C.TrackTypeVideo]?.Select(q => q.AdditionalData as QualityModel).ToList() ?? Enumerable.Empty<QualityModel>());
        }

        public void OnSeekProcessed()
        {
        }

        public void OnShuffleModeEnabledChanged(bool shuffleModeEnabled)
        {
        }

        public void OnTimelineChanged(Timeline timeline, Java.Lang.Object manifest, int reason)
        {
        }

        public IMediaSource CreateMediaSource(Android.Net.Uri uri)
        {
            // Called by the ads source to build ad media. There is no extension override, so the
            // type is inferred from the URI.
            return BuildMediaSource(uri, null);
        }

        public int[] GetSupportedTypes()
        {
            // These match the two types BuildMediaSource can build, DASH and progressive.
            return new[] { C.TypeDash, C.TypeOther };
        }

        /// <summary>
        /// On content pause, isPlayingAd is set so that player state changes stop being reported.
        /// If content was never ready, Playing is sent first, so the controller sees Playing and
        /// then Paused. On content resume, the flag is cleared, Playing is reported, the duration
        /// is refreshed now that the ad is over, and OnReadyToPlay is sent again.
        /// </summary>
        private async void OnAdvertEvent(AdvertEventData advertEventData)
        {
            switch (advertEventData.EventType)
            {
                case AdvertEventType.ContentPauseRequested:
                    isPlayingAd = true;
                    if (!isReadyToPlay)
                    {
                        await PlayerController.OnPlayerStateChangedAsync(PlayerState.Playing, false);
                    }

                    await PlayerController.OnPlayerStateChangedAsync(PlayerState.Paused, false);
                    break;
                case AdvertEventType.ContentResumeRequested:
                    isPlayingAd = false;
                    await PlayerController.OnPlayerStateChangedAsync(PlayerState.Playing, false);
                    UpdateContentDuration();
                    PlayerController.OnReadyToPlay();
                    break;
            }
        }

        /// <summary>
        /// Skipped while an ad plays so the cached value stays the content duration. Without a
        /// player the duration becomes 0.
        /// </summary>
        private void UpdateContentDuration()
        {
            if (player?.IsPlayingAd ?? false)
            {
                return;
            }

            contentDuration = ConvertToSeconds(player?.Duration ?? 0L);
        }

        /// <summary>
        /// A known stream type decides at once. Only Unknown loads and parses the DASH manifest to
        /// learn whether the stream is live.
        /// </summary>
        private async Task<bool> CheckIsLiveAsync(StreamType streamType, string url)
        {
            if (streamType != StreamType.Unknown)
            {
                return streamType == StreamType.Live;
            }

            var dashManifestHandler = new DashManifestHandler();
            await dashManifestHandler.LoadManifestAsync(url);
            return dashManifestHandler.IsLive;
        }

        /// <summary>
        /// Maps the SDK's DRM type to ExoPlayer's scheme UUID (IcrossDrmV2, this platform's description, delivers
        /// Widevine licences); any other type throws.
        /// </summary>
        private Java.Util.UUID GetDrmSchemeUuid(DrmSystemType type)
        {
            switch (type)
            {
                case DrmSystemType.PlayReady:
                    return C.PlayreadyUuid;
                case DrmSystemType.Widevine:
                case DrmSystemType.IcrossDrmV2:
                    return C.WidevineUuid;
                default:
                    throw new Java.Lang.IllegalStateException("Unsupported type: " + type);
            }
        }

        /// <summary>
        /// Has three outcomes. In playlist mode, an EOF or parser error on an item other than the
        /// default one reports Finished. An error the parser marks for reinitialization rebuilds
        /// the player at the saved resume position, except for code 131, which clears the position
        /// first. Any other error goes to the error handler and clears IsPlaying.
        /// </summary>
        private void HandlePlayerError(Java.Lang.Exception e)
        {
            PlaybackError playbackError = errorParser.Parse(e);
            inErrorState = true;

            bool isPlaylistItemFailing = (PlaybackData?.IsPlaylistModeEnabled ?? false)
                && !string.IsNullOrWhiteSpace(PlaybackData.DefaultPlaybackItem?.StreamUrl)
                && videoUrl != PlaybackData.DefaultPlaybackItem?.StreamUrl;

            if (isPlaylistItemFailing && (e is Java.IO.EOFException || e is ParserException))
            {
                PlayerController.OnPlayerStateChangedAsync(PlayerState.Finished, false);
                return;
            }

            if (playbackError.ShouldReinitializePlayback)
            {
                // With player null, InitializePlayer takes its build path and creates a new player
                // instead of reusing this one.
                ReleasePlayer();
                if (playbackError.Code == 131)
                {
                    ClearResumePosition();
                }

                InitializePlayer();
                return;
            }

            playerErrorHandler.HandleErrorAsync(PlayerError.PlaybackFailed, playbackError);
            IsPlaying = false;
        }

        /// <summary>
        /// Requests audio focus on every call and builds the player only when none exists, then
        /// always prepares the current URL through SetPlayList. Called on an existing player, it
        /// therefore reloads the source. Any exception is routed to HandlePlayerError, which may
        /// call back here to reinitialize.
        /// </summary>
        private void InitializePlayer()
        {
            try
            {
                GetAudioFocus();
                if (player == null)
                {
                    ITrackSelectionFactory adaptiveTrackSelectionFactory = new AdaptiveTrackSelection.Factory(bandwidthMeter);
                    trackSelector = new DefaultTrackSelector(adaptiveTrackSelectionFactory);
                    // Audio tunneling is turned on only for TV devices.
                    if (DeviceInfo.Idiom == DeviceIdiom.TV)
                    {
                        EnableAudioTunneling();
                    }

                    eventLogger = new DroidEventLogger(trackSelector);
                    // Null unless a DRM scheme was set; with null, the renderers play without DRM.
                    IDrmSessionManager drmSessionManager = SetDrmSessionManager();
                    var renderersFactory = new DefaultRenderersFactory(CrossCurrentActivity.Current.Activity.BaseContext, drmSessionManager, DefaultRenderersFactory.ExtensionRendererModeOff);
                    player = ExoPlayerFactory.NewSimpleInstance(renderersFactory, trackSelector);
                    player.AddListener(this);
                    player.AddListener(eventLogger);
                    player.AddMetadataOutput(eventLogger);
                    player.SetAudioDebugListener(eventLogger);
                    player.SetVideoDebugListener(eventLogger);

                    if (droidPlayerViewLayer.LayerView == null)
                    {
                        GetStreamLayer();
                    }

                    InitializeMainHandler();
                    // Binding the view and applying the auto-play flag are posted to the main
                    // thread.
                    mainHandler.Post(() =>
                    {
                        playerView.Player = player;
                        player.PlayWhenReady = shouldAutoPlay;
                    });

                    trackersManager.Player = player;
                    trackersManager.HandlePlayerInitialized();
                    droidPlayerViewLayer.RefreshLayout();
                    trackSelectionHelper = new TrackSelectionHelper(player, trackSelector);
                }

                SetPlayList();
            }
            catch (Exception ex)
            {
                HandlePlayerError(new Java.Lang.Exception(Java.Lang.Throwable.FromException(ex)));
            }
        }

        /// <summary>
        /// Creates the main-looper handler on the UI thread and blocks the caller until it exists,
        /// so the DASH sources built in SetPlayList get a non-null handler. When the caller is
        /// already on the UI thread, RunOnUiThread runs the action at once, so the wait returns at
        /// once. Later calls reuse the handler.
        /// </summary>
        private void InitializeMainHandler()
        {
            if (mainHandler != null)
            {
                return;
            }

            using (var mainThreadSemaphore = new SemaphoreSlim(0, 1))
            {
                CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
                {
                    mainHandler = new Handler(Looper.MainLooper);
                    mainThreadSemaphore.Release();
                });
                mainThreadSemaphore.Wait();
            }
        }

        private void GetAudioFocus()
        {
            if (audioManager == null || onAudioFocusChangeListener == null)
            {
                return;
            }

            // Android O and later use an AudioFocusRequest with media and movie attributes that
            // accepts delayed focus and pauses when ducked; older versions use the stream-based
            // request.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var audioAttributes = new Android.Media.AudioAttributes.Builder()
                    .SetUsage(AudioUsageKind.Media)
                    .SetContentType(AudioContentType.Movie)
                    .Build();
                var focusRequest = new AudioFocusRequestClass.Builder(AudioFocus.Gain)
                    .SetAudioAttributes(audioAttributes)
                    .SetAcceptsDelayedFocusGain(true)
                    .SetWillPauseWhenDucked(true)
                    .SetOnAudioFocusChangeListener(onAudioFocusChangeListener)
                    .Build();
                audioManager.RequestAudioFocus(focusRequest);
                return;
            }

            audioManager.RequestAudioFocus(onAudioFocusChangeListener, Stream.Music, AudioFocus.Gain);
        }

        private void SetPlayList()
        {
            if (string.IsNullOrWhiteSpace(videoUrl))
            {
                return;
            }

            // One URL with an empty extension override, so BuildMediaSource infers the type from
            // the URI; with one source, no concatenating source is made.
            Android.Net.Uri[] uris = { Android.Net.Uri.Parse(videoUrl) };
            string[] extensions = { string.Empty };
            var mediaSources = new IMediaSource[uris.Length];
            for (int i = 0; i < uris.Length; i++)
            {
                mediaSources[i] = BuildMediaSource(uris[i], extensions[i]);
            }

            IMediaSource mediaSource = mediaSources.Length == 1
                ? mediaSources[0]
                : new ConcatenatingMediaSource(mediaSources);

            // Only non-live content with an ad tag is wrapped in an ads source. The advert event
            // subscription is made only when the ads service returns an AdsMediaSource.
            if (!string.IsNullOrWhiteSpace(PlaybackData?.AdTagUrl) && !isLive)
            {
                if (droidAdsService?.CreateAdsMediaSource(mediaSource, PlaybackData.AdTagUrl, this) is AdsMediaSource adsMediaSource)
                {
                    mediaSource = adsMediaSource;
                    onAdvertEventSubscription?.Dispose();
                    onAdvertEventSubscription = droidAdsService.OnAdvertEvent.Subscribe(OnAdvertEvent);
                }
            }

            bool hasInitialPosition = false;
            // A start position is used only for non-live content and only once.
            if (!isLive && initialPlayerPosition != 0L)
            {
                player.SeekTo(initialPlayerPosition);
                initialPlayerPosition = 0L;
                hasInitialPosition = true;
            }

            // Live resume traced: a saved position of 60000 ms after 15 s paused becomes 45000 ms.
            if (isLive && timeWhenPaused != default(DateTimeOffset))
            {
                double pausedMilliseconds = (DateTimeOffset.Now - timeWhenPaused).TotalMilliseconds;
                resumePosition = Math.Max(0L, resumePosition - (long)pausedMilliseconds);
                timeWhenPaused = default(DateTimeOffset);
            }

            // The resume seek runs after the start-position seek, so a saved resume position takes
            // precedence.
            bool haveResumePosition = resumeWindow != -1;
            if (haveResumePosition)
            {
                player.SeekTo(resumeWindow, resumePosition);
            }

            // The position is reset only when neither seek happened; state is never reset.
            player.Prepare(mediaSource, !(haveResumePosition | hasInitialPosition), false);
            inErrorState = false;
        }

        private IDrmSessionManager SetDrmSessionManager()
        {
            if (drmSchemeUuid != null)
            {
                // With customData set, this yields one pair, so the licence request carries a
                // DrmChallengeCustomData property with that value.
                string[] keyRequestPropertiesArray = { "DrmChallengeCustomData", customData };
                Dictionary<string, string> keyRequestProperties = null;
                if (keyRequestPropertiesArray != null && keyRequestPropertiesArray.Length >= 2 && keyRequestPropertiesArray.Length % 2 == 0)
                {
                    keyRequestProperties = new Dictionary<string, string>();
                    for (int i = 0; i < keyRequestPropertiesArray.Length - 1; i += 2)
                    {
                        keyRequestProperties[keyRequestPropertiesArray[i]] = keyRequestPropertiesArray[i + 1];
                    }
                }

                try
                {
                    return BuildDrmSessionManagerV18(drmSchemeUuid, licenseUrl, keyRequestProperties);
                }
                catch (UnsupportedDrmException ex)
                {
                    // The exception is handed to HandlePlayerError and null is returned, so the
                    // renderers are built without DRM.
                    HandlePlayerError(ex);
                }
            }

            return null;
        }

        private IDrmSessionManager BuildDrmSessionManagerV18(Java.Util.UUID uuid, string licenseUrl, IDictionary<string, string> keyRequestProperties)
        {
            // Below API 18 no DRM manager is built.
            if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr2)
            {
                return null;
            }

            // Licence requests go through an HTTP factory without the bandwidth meter, each
            // carrying every key request property.
            var drmCallback = new HttpMediaDrmCallback(licenseUrl, BuildHttpDataSourceFactory(false));
            if (keyRequestProperties != null && keyRequestProperties.Any())
            {
                foreach (var property in keyRequestProperties)
                {
                    drmCallback.SetKeyRequestProperty(property.Key, property.Value);
                }
            }

            return new DefaultDrmSessionManager(uuid, FrameworkMediaDrm.NewInstance(uuid), drmCallback, null, mainHandler, eventLogger);
        }

        private IMediaSource BuildMediaSource(Android.Net.Uri uri, string overrideExtension)
        {
            // The type comes from the extension when one is given, otherwise from the URI.
            int type = TextUtils.IsEmpty(overrideExtension)
                ? Com.Google.Android.Exoplayer2.Util.Util.InferContentType(uri)
                : Com.Google.Android.Exoplayer2.Util.Util.InferContentType("." + overrideExtension);

            switch (type)
            {
                case C.TypeDash:
                    // The manifest uses an unmetered factory, while chunks use the metered factory
                    // built in the constructor.
                    var dashMediaSource = new DashMediaSource(
                        uri,
                        BuildDataSourceFactory(false),
                        new DefaultDashChunkSource.Factory(mediaDataSourceFactory),
                        mainHandler,
                        eventLogger);

                    // Each external subtitle becomes a SubRip single-sample source. These are
                    // merged after the DASH source, which holds slot 0, so the first subtitle
                    // takes slot 1.
                    if (subtitlesInfo != null)
                    {
                        int index = 1;
                        var mergedSources = new IMediaSource[subtitlesInfo.Count + 1];
                        mergedSources[0] = dashMediaSource;
                        foreach (var subtitle in subtitlesInfo)
                        {
                            mergedSources[index] = new SingleSampleMediaSource(
                                Android.Net.Uri.Parse(subtitle.Item1),
                                mediaDataSourceFactory,
                                Format.CreateTextSampleFormat(null, "application/x-subrip", 0, subtitle.Item2),
                                10000000000L);
                            index++;
                        }

                        return new MergingMediaSource(mergedSources);
                    }

                    return dashMediaSource;
                case C.TypeOther:
                    return new ExtractorMediaSource.Factory(mediaDataSourceFactory).CreateMediaSource(uri);
                default:
                    // Any other inferred type, such as HLS, throws; InitializePlayer catches this
                    // and sends it to HandlePlayerError.
                    throw new Java.Lang.IllegalStateException("Unsupported type: " + type);
            }
        }

        /// <summary>
        /// Detaches the listeners and the ads subscription, and reads the play intent and resume
        /// position while the player is still alive. It then releases the player and clears
        /// per-player state, so the next InitializePlayer builds everything anew and sends
        /// OnReadyToPlay again.
        /// </summary>
        protected virtual void ReleasePlayer()
        {
            if (player != null)
            {
                player.RemoveVideoDebugListener(eventLogger);
                player.RemoveAudioDebugListener(eventLogger);
                player.RemoveMetadataOutput(eventLogger);
                player.RemoveListener(eventLogger);
                player.RemoveListener(this);
                if (onAdvertEventSubscription != null)
                {
                    onAdvertEventSubscription.Dispose();
                    onAdvertEventSubscription = null;
                }

                shouldAutoPlay = player.PlayWhenReady;
                UpdateResumePosition();
                player.Release();
                trackersManager.HandlePlayerReleased();
                trackersManager.Player = null;
                player = null;
                trackSelector = null;
                trackSelectionHelper = null;
                eventLogger = null;
                isReadyToPlay = false;
                IsPlaying = false;
                lastTrackGroups = null;
            }
        }

        /// <summary>
        /// Records when the save happened for the live rewind in SetPlayList. Negative positions
        /// are clamped to 0. Needs a live player.
        /// </summary>
        private void UpdateResumePosition()
        {
            timeWhenPaused = DateTimeOffset.Now;
            resumeWindow = player.CurrentWindowIndex;
            resumePosition = Math.Max(0L, player.ContentPosition);
        }

        /// <summary>
        /// A window of -1 makes SetPlayList skip the resume seek, and prepare then resets the
        /// position.
        /// </summary>
        private void ClearResumePosition()
        {
            resumeWindow = -1;
            resumePosition = C.TimeUnset;
        }

        /// <summary>
        /// Generates a new audio session ID and enables tunneled playback on the selector; does
        /// nothing before the selector exists.
        /// </summary>
        private void EnableAudioTunneling()
        {
            if (trackSelector == null)
            {
                return;
            }

            trackSelector.SetTunnelingAudioSessionId(C.GenerateAudioSessionIdV21(CrossCurrentActivity.Current.Activity.BaseContext));
        }

        /// <summary>
        /// Metered factories report transfers to the shared meter, which adaptive track selection
        /// reads when choosing quality.
        /// </summary>
        private IDataSourceFactory BuildDataSourceFactory(bool useBandwidthMeter)
        {
            return dataSourceFactoryUtil.BuildDataSourceFactory(useBandwidthMeter ? bandwidthMeter : null);
        }

        private IHttpDataSourceFactory BuildHttpDataSourceFactory(bool useBandwidthMeter)
        {
            return dataSourceFactoryUtil.BuildHttpDataSourceFactory(useBandwidthMeter ? bandwidthMeter : null);
        }
    }
}
