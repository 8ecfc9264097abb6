/*
 * Controls one video playback session and acts as the bindable view model behind the player
 * screen. Playback starts when CallAcquireContentAsync asks the acquire manager for stream data,
 * and the success handler stores it through ParsePlaybackData and picks an item. PlayDrmAsync then
 * hands the URL to playerLogic. Player state callbacks drive the watching-limit timer and CAP
 * pings. A one-second updater timer and a 3.5 s hide timer marshal their work to the main thread,
 * and a one-second Rx interval can re-acquire content at the server-given refresh time.
 * DestroyAsync shuts playback down under a static semaphore, and Dispose drops the event and Rx
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Extensions;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.XF.Services;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Controllers;
using Dordenor.Video.Contracts;
using Dordenor.Video.Contracts.Messages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using PlayerError = Belberel.Sdk.Abstractions.Data.PlayerError;
using PlayerState = Belberel.Sdk.Abstractions.Data.PlayerState;
using Timer = System.Timers.Timer;

namespace Belberel.Sdk.XF.Controllers
{
    /// <summary>
    /// The base class supplies Model, the disposed flag, OnPropertyChanged and the SetCommands and
    /// Dispose hooks overridden below; Model is wired into the updater and initialized in the
    /// constructor.
    /// </summary>
    public class BelberelPlayerController : BaseController<PlayerModel>, IPlayerController
    {
        // timers
        protected Timer hideControlsTimer;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, which is why both handlers post
        /// their work through Device.BeginInvokeOnMainThread.
        /// </summary>
        protected Timer updaterTimer;
        
        protected readonly IConfigurationContainer<BelberelSdkConfiguration> appConfigurationContainer;
        /// <summary>
        /// Its ActionOnError and OnErrorAlertClosed callbacks are pointed back at this controller
        /// in the constructor.
        /// </summary>
        protected readonly IPlayerErrorHandler playerErrorHandler;
        protected readonly IPlayerModelUpdater playerModelUpdater;
        protected readonly IAcquireContentManager acquireContentManager;
        protected readonly IPlayerManagerServiceXf playerManagerService;
        protected readonly IPlayerEventFactory playerEventFactory;
        protected readonly IPlayerLogic playerLogic;
        protected readonly ICapService capService;
        protected readonly IRootService rootService;
        protected readonly IWatchingLimitsPlayerManager watchingLimitsPlayerManager;
        protected readonly IExternalLinksService externalLinksService;
        protected readonly IStringsService stringsService;
        protected readonly ITimeshiftManager timeshiftManager;
        protected readonly Lazy<IPermissionService> permissionService;
        protected readonly IRecordingErrorManager recordingErrorManager;
        protected readonly INetworkPvrRecordingsManager networkPvrRecordingsManager;
        protected readonly ITrackersManager trackersManager;
        protected readonly IPlaylistManager playlistManager;
        protected readonly IPlayerTrackManager playerTrackManager;
        protected readonly IPlayerAnalitics playerAnalitics;
        protected readonly IToastService toastService;
        protected readonly IUserTransactionsService userTransactionsService;

        // at the moment of play re-acquire we don't want to "StartGetTRights"
        protected bool canSendStartCapPing = true;

        /// <summary>
        /// Set by PlayDrmAsync and cleared by Stop and DestroyAsync; GetIsActive reports it as is.
        /// </summary>
        protected bool isPlayerActive;
        /// <summary>
        /// Set once by DestroyAsync, after which later DestroyAsync calls return at once.
        /// </summary>
        protected bool isDestroyed;
        /// <summary>
        /// True while the user drags the progress slider; it stops UpdateProgress from overwriting
        /// the dragged position and stops HideControls from hiding the controls.
        /// </summary>
        protected bool isSliderTracking;
        /// <summary>
        /// Set when a re-acquire is forced after the app slept too long, so the next Stopped state
        /// skips capService.HandleStopAsync; that Stopped branch clears it again.
        /// </summary>
        protected bool capAppSleepingPingTimeExceededBeenCalled;
        /// <summary>
        /// Last slider position in seconds, saved while dragging and used as the seek target when
        /// tracking stops.
        /// </summary>
        protected float sliderValue;
        /// <summary>
        /// Snapshot taken by Pause for live (Epg) content: the asset, the wall-clock pause time and
        /// the live buffer length in seconds. HandleResumePressedAsync uses them to decide whether
        /// the paused spot is still in the buffer.
        /// </summary>
        protected bool isSeeking;
        protected IPlayAssetModel pausedAssetModel;
        protected DateTimeOffset timeWhenPaused;
        protected int bufferProgressWhenPaused;
        /// <summary>
        /// URL last passed to PlayDrmAsync; a repeated call with the same URL returns without
        /// replaying.
        /// </summary>
        protected string currentStreamUrl;

        /// <summary>
        /// Most recent acquire result; PlayPlaybackItemAsync reads its DRM license fields from here
        /// rather than from its argument.
        /// </summary>
        protected PlaybackData playbackData;

        /// <summary>
        /// A cold Observable.Interval created once in Initialize; each SetAcTask subscription gets
        /// its own one-second tick sequence, and refreshAcDisposable holds the current one.
        /// </summary>
        protected IObservable<long> refreshAcObservable;
        protected IDisposable refreshAcDisposable;
        protected IDisposable playlistManagerDisposable;

        /// <summary>
        /// Static, so DestroyAsync calls on every controller instance in the process run one at a
        /// time.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// True while a recording request is in flight; the ScheduleRecordingCommand can-execute
        /// check uses it to block a second request.
        /// </summary>
        protected bool isRecordingActionInvoked;

        /// <summary>
        /// Milliseconds the controls stay visible after the last interaction before HideControls
        /// runs.
        /// </summary>
        protected const int controlsAutoHideTime = 3500;
        /// <summary>
        /// Remembered so the sleep-timeout path and the scheduled refresh can re-acquire the same
        /// content without the caller passing it again.
        /// </summary>
        protected string lastPlayedCodename;

        private ICommand audioSelectedCommand;
        private ICommand backToLiveCommand;
        private ICommand closeCatchupAvailablePopupCommand;
        private ICommand closeNextAssetPopupCommand;
        private ICommand closePlayerCommand;
        private ICommand controlsVisibilityCommand;
        private ICommand onSliderChangedCommand;
        private ICommand pauseCommand;
        private ICommand playCatchupCommand;
        private ICommand playCommand;
        private ICommand qualitySelectedCommand;
        private ICommand scheduleRecordingCommand;
        private ICommand seekBackwardCommand;
        private ICommand seekForwardCommand;
        private ICommand startOverCommand;
        private ICommand subtitleSelectedCommand;
        private ICommand transformToFloatingCommand;
        private ICommand transformToFullscreenCommand;
        private ICommand transformToWindowedModeCommand;

        /// <summary>
        /// Dependencies are stored first because Initialize reads stringsService, timeshiftManager,
        /// playlistManager and the configuration, and SetCommands builds closures over them. A
        /// player error runs Stop, and any asset update from the model updater runs
        /// UpdateAssetData.
        /// </summary>
        public BelberelPlayerController(IConfigurationContainer<BelberelSdkConfiguration> appConfigurationContainer, IPlayerErrorHandler playerErrorHandler, IPlayerModelUpdater playerModelUpdater, IAcquireContentManager acquireContentManager, IPlayerManagerServiceXf playerManagerService, IPlayerEventFactory playerEventFactory, IPlayerLogic playerLogic, ICapService capService, IRootService rootService, IWatchingLimitsPlayerManager watchingLimitsPlayerManager, IExternalLinksService externalLinksService, IStringsService stringsService, ITimeshiftManager timeshiftManager, Lazy<IPermissionService> permissionService, IRecordingErrorManager recordingErrorManager, INetworkPvrRecordingsManager networkPvrRecordingsManager, ITrackersManager trackersManager, IPlaylistManager playlistManager, IPlayerTrackManager playerTrackManager, IPlayerAnalitics playerAnalitics, IToastService toastService, IUserTransactionsService userTransactionsService)
        {
            this.appConfigurationContainer = appConfigurationContainer;

            this.playerErrorHandler = playerErrorHandler;
            this.playerErrorHandler.ActionOnError = Stop;
            this.playerErrorHandler.OnErrorAlertClosed = OnErrorAlertClosed;

            this.playerModelUpdater = playerModelUpdater;
            this.playerModelUpdater.Model = Model;
            this.playerModelUpdater.PlayerAssetUpdated.Subscribe(UpdateAssetData);

            this.acquireContentManager = acquireContentManager;
            this.playerManagerService = playerManagerService;
            this.playerEventFactory = playerEventFactory;
            this.playerLogic = playerLogic;
            this.capService = capService;
            this.rootService = rootService;
            this.watchingLimitsPlayerManager = watchingLimitsPlayerManager;
            this.externalLinksService = externalLinksService;
            this.stringsService = stringsService;
            this.timeshiftManager = timeshiftManager;
            this.permissionService = permissionService;
            this.recordingErrorManager = recordingErrorManager;
            this.networkPvrRecordingsManager = networkPvrRecordingsManager;
            this.trackersManager = trackersManager;
            this.playlistManager = playlistManager;
            this.playerTrackManager = playerTrackManager;
            this.playerAnalitics = playerAnalitics;
            this.toastService = toastService;
            this.userTransactionsService = userTransactionsService;

            Initialize();
            SetCommands();
        }

        /// <summary>
        /// Defaults to true; the setter raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        private bool canShowPinPopup = true;
        public bool CanShowPinPopup
        {
            get => this.canShowPinPopup;
            set
            {
                if (canShowPinPopup != value)
                {
                    this.canShowPinPopup = value;
                    OnPropertyChanged(nameof(CanShowPinPopup));
                }
            }
        }

        #region IPlayerController

        /// <summary>
        /// When no handler is given, PlayHandlerAsync is used, which starts playback. The refresh
        /// path passes RefreshAcquireContentHandlerAsync instead so only the data is updated. The
        /// Epg flag and the asset's free-access flag are forwarded, and HTTP failures and
        /// session-limit errors both end up destroying the player scope.
        /// </summary>
        public virtual async Task CallAcquireContentAsync(string codename, Func<PlaybackData, Task> successHandler = null)
        {
            if (successHandler == null)
            {
                successHandler = PlayHandlerAsync;
            }

            lastPlayedCodename = codename;

            await this.acquireContentManager.CallAcquireContentAsync(
                codename, Model.VideoType == VideoType.Epg, HttpErrorHandler, successHandler,
                CapSessionLimitHandler, Model.AssetDetails.IsFreeAccess);
        }

        /// <summary>
        /// The first check runs without the lock so repeated calls return cheaply. The finally
        /// block checks again under the lock so that, when two calls race, timers and track
        /// managers are torn down once. That block runs even if playerLogic.DestroyAsync throws, so
        /// the semaphore is always released.
        /// </summary>
        public virtual async Task DestroyAsync()
        {
            if (disposed || isDestroyed)
            {
                return;
            }

            await semaphoreSlim.WaitAsync();
            try
            {
                Model.IsPlayButtonPressed = false;
                isPlayerActive = false;

                if (playerLogic != null)
                {
                    await playerLogic.DestroyAsync();
                }
            }
            finally
            {
                if (!disposed && !isDestroyed)
                {
                    updaterTimer.Stop();
                    hideControlsTimer.Stop();
                    playerTrackManager.DestroyTrackManagers();

                    isDestroyed = true;
                }

                semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Returns the flag only; it does not ask playerLogic.
        /// </summary>
        public bool GetIsActive()
        {
            return isPlayerActive;
        }

        /// <summary>
        /// Reports false after disposal instead of touching playerLogic.
        /// </summary>
        public bool GetIsPlaying()
        {
            if (disposed || playerLogic == null)
            {
                return false;
            }

            return playerLogic.IsPlaying;
        }

        public void Mute()
        {
            playerLogic.Mute();
        }

        /// <summary>
        /// Called when the app slept longer than the CAP ping allows. Playback is resumed, then the
        /// last codename is acquired again with the start ping suppressed. The flag set here makes
        /// the next Stopped state skip the stop ping.
        /// </summary>
        public async Task OnCapAppSleepingPingTimeExceededAsync()
        {
            OnResume();

            if (disposed)
            {
                return;
            }

            capAppSleepingPingTimeExceededBeenCalled = true;
            canSendStartCapPing = false;
            await CallAcquireContentAsync(lastPlayedCodename);
            canSendStartCapPing = true;
        }

        /// <summary>
        /// Handles the Buffering flag before the switch. Any non-buffering state clears it unless
        /// dontResetBufferingState is true, in which case it is left alone; for example,
        /// ResetCapAsync passes Stopped with true and the flag keeps its value. An unlisted state
        /// throws NotImplementedException.
        /// </summary>
        public virtual async Task OnPlayerStateChangedAsync(PlayerState playerState, bool dontResetBufferingState = false)
        {
            if (playerState != PlayerState.Buffering && !dontResetBufferingState)
            {
                Model.IsBuffering = false;
            }
            else if (playerState == PlayerState.Buffering)
            {
                Model.IsBuffering = true;
            }
            switch (playerState)
            {
                case PlayerState.Buffering:
                    Model.IsBuffering = true;
                    break;
                // The first Playing state marks initial buffering as done and starts the
                // watching-limit timer. The CAP play ping is skipped while canSendStartCapPing is
                // false during a re-acquire.
                case PlayerState.Playing:
                    Model.IsBeginBufferingEnded = true;
                    watchingLimitsPlayerManager.StartLimitTimer();
                    if (canSendStartCapPing)
                    {
                        await capService.HandlePlayAsync();
                    }
                    break;
                case PlayerState.Paused:
                    watchingLimitsPlayerManager.StopLimitTimer();
                    await capService.HandlePauseAsync();
                    break;
                // With VOD-to-live enabled, the start position is cleared so the default item
                // starts at its own start instead of the finished VOD's offset; otherwise the
                // player scope is destroyed.
                case PlayerState.PlaybackCompleted:
                    watchingLimitsPlayerManager.StopLimitTimer();

                    if (playlistManager.IsVodToLiveEnabled)
                    {
                        Model.TimeModel.StartPositionSpan = null;
                        await PlayPlaybackItemAsync(playlistManager.DefaultPlaybackItem);
                    }
                    else
                    {   
                        await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
                    }

                    break;
                case PlayerState.Stopped:
                    watchingLimitsPlayerManager.StopLimitTimer();

                    if (!capAppSleepingPingTimeExceededBeenCalled)
                    {
                        await capService.HandleStopAsync();
                    }

                    capAppSleepingPingTimeExceededBeenCalled = false;

                    break;
                default:
                    throw new NotImplementedException("Unrecognized PlayerState value.");
            }
        }

        /// <summary>
        /// Live (Epg) content keeps its duration from elsewhere. For other content the duration is
        /// rounded down to whole seconds: a value of 5400.7 becomes 5400 s, shown as 1:30:00.
        /// </summary>
        public virtual void OnReadyToPlay()
        {
            if (Model != null && Model.VideoType != VideoType.Epg)
            {
                Model.TimeModel.Duration = new TimeSpan(0, 0, (int)playerLogic.GetDuration());
                Model.TimeModel.EndTimeDescription = string.Empty;
            }
        }

        /// <summary>
        /// async void, so callers such as OnCapAppSleepingPingTimeExceededAsync continue before the
        /// resume finishes. The one-second progress timer restarts only after playerLogic has
        /// resumed.
        /// </summary>
        public async void OnResume()
        {
            if (disposed)
            {
                return;
            }

            await playerLogic.OnResumeAsync();
            updaterTimer.Start();
        }

        public virtual void OnSeeking(bool isSeeking)
        {
            this.isSeeking = isSeeking;
        }

        /// <summary>
        /// For timeshift-capable content, going to the background puts the model into timeshift
        /// mode with forward seeking allowed, since playback falls behind live while asleep.
        /// </summary>
        public void OnSleep()
        {
            if (Model.TimeshiftModel.IsTimeshiftEnabled)
            {
                Model.TimeshiftModel.IsInTimeShiftMode = true;
                Model.TimeshiftModel.CanSeekForward = true;
            }

            playerLogic.OnSleepAsync();
        }

        public virtual void OnTracksLoaded(IEnumerable<string> subtitlesNames, IEnumerable<string> audioNames, IEnumerable<QualityModel> qualities)
        {
            playerTrackManager.OnTracksLoaded(subtitlesNames, audioNames, qualities);
        }

        /// <summary>
        /// Non-Epg content stops after pausing. For live content the method also enters timeshift
        /// mode if allowed and records the pause time, the current live buffer length in seconds
        /// and the asset. It stores the truncated progress as the asset's continue-watching point,
        /// so that resuming and catchup can decide where to go.
        /// </summary>
        public virtual void Pause()
        {
            playerAnalitics.ButtonPressStateSpecific("windowmode_pause", "Player-pause");

            RestartHideControlsTimer();
            playerLogic.Pause();

            Model.IsPlayButtonPressed = false;

            if (Model.VideoType != VideoType.Epg)
            {
                return;
            }

            if (Model.TimeshiftModel.IsTimeshiftEnabled)
            {
                Model.TimeshiftModel.IsInTimeShiftMode = true;
                Model.TimeshiftModel.CanSeekForward = true;
            }

            timeWhenPaused = DateTimeOffset.Now;
            bufferProgressWhenPaused = (int)playerLogic.GetProgressForLive();
            pausedAssetModel = Model.AssetDetails;

            if (pausedAssetModel != null)
            {
                pausedAssetModel.ContinueWatchingSeconds = (int)Model.TimeModel.Progress;
            }
        }

        public virtual async Task PlayAsync(string url)
        {
            await PlayDrmAsync(url, null, null, null);
        }

        /// <summary>
        /// Returns at once after disposal or when the URL is already the current stream. Timers
        /// start before the device check. If either the license URL or custom data is blank the
        /// stream is played unprotected, even when a license type is given. The stream type takes
        /// the playlist flag from playbackData, or false if none has been acquired.
        /// </summary>
        public virtual async Task PlayDrmAsync(string url, DrmSystemType? licenseType, string licenseUrl, string customData)
        {
            if (disposed || url == currentStreamUrl)
            {
                return;
            }

            currentStreamUrl = url;
            isPlayerActive = true;
            RestartHideControlsTimer();
            updaterTimer.Start();

            // On a disallowed device nothing is played and NotAllowedDevice is reported;
            // IsPlayButtonPressed stays unset.
            if (rootService.IsDeviceAllowed)
            {
                playerTrackManager.InitializeTrackManagers(Model);

                if (string.IsNullOrWhiteSpace(licenseUrl) || string.IsNullOrWhiteSpace(customData))
                {
                    await playerLogic.PlayAsync(url, Model.VideoType.ConvertToStreamType(playbackData?.IsPlaylistModeEnabled ?? false), Model.TimeModel.StartPositionSpan);
                }
                else
                {
                    Contract.Requires<ArgumentNullException>(licenseType.HasValue, "LicenseType is required to play DRM!");
                    await playerLogic.PlayDrmAsync(url, licenseType.Value, licenseUrl, customData, Model.VideoType.ConvertToStreamType(playbackData?.IsPlaylistModeEnabled ?? false), Model.TimeModel.StartPositionSpan);
                }

                Model.IsPlayButtonPressed = true;
            }
            else
            {
                await playerErrorHandler.HandleErrorAsync(PlayerError.NotAllowedDevice);
            }
        }

        /// <summary>
        /// Sends a Stopped state without touching the buffering flag, which stops the limit timer
        /// and sends the CAP stop ping unless the sleep flag suppresses it, then clears the CAP
        /// manager's setup.
        /// </summary>
        public virtual async Task ResetCapAsync()
        {
            await OnPlayerStateChangedAsync(PlayerState.Stopped, true);
            capService.SetupCapManager(null, null, null);
        }

        public virtual async Task ResumeAsync()
        {
            playerAnalitics.ButtonPressStateSpecific("windowmode_play", "Player-play");

            RestartHideControlsTimer();

            await HandleResumePressedAsync();
        }

        /// <summary>
        /// Not awaited: StopAsync is started and the timers and flags are reset at once. A null
        /// playerLogic is skipped.
        /// </summary>
        public virtual void Stop()
        {
            RestartHideControlsTimer();

            playerLogic?.StopAsync();
            updaterTimer.Stop();
            Model.IsPlayButtonPressed = false;
            isPlayerActive = false;
        }

        public void Unmute()
        {
            playerLogic.Unmute();
        }
        #endregion

        protected virtual void OnStartTracking()
        {
            isSliderTracking = true;
        }

        /// <summary>
        /// Seeks only when not buffering; either way tracking ends, so the updater timer resumes
        /// writing progress.
        /// </summary>
        protected virtual void OnStopTracking()
        {
            if (!Model.IsBuffering)
            {
                Model.TimeModel.Progress = timeshiftManager.SeekToTime(sliderValue);
            }

            isSliderTracking = false;
        }

        /// <summary>
        /// Previews the dragged position without seeking. Convert.ToInt32 rounds to the nearest
        /// whole second, so 90.6 shows as 91 s. Updates while buffering are ignored and leave the
        /// saved value unchanged.
        /// </summary>
        protected virtual void OnSliderValueChanged(float sliderValue)
        {
            if (Model.IsBuffering)
            {
                return;
            }

            var progress = new TimeSpan(0, 0, Convert.ToInt32(sliderValue));
            playerModelUpdater.UpdateVisibleProgress(progress);
            this.sliderValue = sliderValue;
        }

        /// <summary>
        /// Shows the maximum-sessions error with the server's message, then closes the player
        /// scope.
        /// </summary>
        protected virtual async Task CapSessionLimitHandler(string error)
        {
            await playerErrorHandler.HandleErrorAsync(PlayerError.MaximumSessionsLimitForContent, error);
            await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
        }

        /// <summary>
        /// Runs only for live content that was paused and whose programme has ended. For example,
        /// pausing a show that ends at 21:00 and resuming at 21:05 offers it as catchup if the user
        /// may play it. The popup text is filled in through the strings service.
        /// </summary>
        protected async Task CheckIfAssetBecameCatchupAsync()
        {
            if (Model.VideoType != VideoType.Epg || pausedAssetModel == null)
            {
                return;
            }

            if (pausedAssetModel.Stop >= DateTimeOffset.Now)
            {
                return;
            }

            if (await GetCanPlayAsync(pausedAssetModel as AssetModel))
            {
                Model.AssetAvailableAsCatchup = stringsService.Format("sdk.auditionAvailableAsCatchup", new
                {
                    assetName = pausedAssetModel.Title
                });

                Model.IsCatchupAvailablePopupVisible = true;
            }
        }

        /// <summary>
        /// Returns false without a permission call once the player scope is no longer alive. A null
        /// permission response also counts as not playable.
        /// </summary>
        protected async Task<bool> GetCanPlayAsync(AssetModel assetModel)
        {
            Contract.Requires<ArgumentNullException>(assetModel != null, "GetCanPlayAsync requires proper assetModel!");

            if (!playerManagerService.PlayerScopeIsLife)
            {
                return false;
            }

            var permissionResponse = await permissionService.Value.CheckUserPermissionAsync(assetModel);

            if (permissionResponse == null)
            {
                return false;
            }

            return permissionResponse.CanPlay;
        }

        /// <summary>
        /// For live content without timeshift, resume always jumps to live. With timeshift it jumps
        /// to live when the paused spot has left the allowed buffer or more time has passed than
        /// the buffer held. For example, paused at 12:00:00 with 120 s buffered, a resume after
        /// 12:02:00 goes live and then checks for catchup. VOD always resumes where it paused.
        /// </summary>
        protected async Task HandleResumePressedAsync()
        {
            if (Model.VideoType == VideoType.Epg)
            {
                if (!Model.TimeshiftModel.IsTimeshiftEnabled)
                {
                    SeekToLive();
                    return;
                }

                if (timeshiftManager.CheckIsBeforeAllowedBuffer() || DateTimeOffset.Now > timeWhenPaused.Add(TimeSpan.FromSeconds(bufferProgressWhenPaused)))
                {
                    SeekToLive();
                    await CheckIfAssetBecameCatchupAsync();
                    return;
                }
            }

            ResumeInternal();
        }

        /// <summary>
        /// Hiding is skipped while the slider is dragged. AutoReset is left at its default, so the
        /// timer keeps firing every 3.5 s while running and each tick sets visibility false again.
        /// </summary>
        protected virtual void HideControls(object s, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (isSliderTracking)
                {
                    return;
                }

                Model.ControlsVisibility = false;
            });
        }

        protected async Task HttpErrorHandler()
        {
            await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
        }

        /// <summary>
        /// Default success handler for acquire. ParsePlaybackData must run first: it stores
        /// playbackData, which PlayPlaybackItemAsync reads for the license, and sets up the
        /// playlist manager before the current item is asked for. An empty item list does nothing.
        /// </summary>
        protected async Task PlayHandlerAsync(PlaybackData playbackData)
        {
            if (disposed || playbackData.PlaybackItems == null || playbackData.PlaybackItems.Count == 0)
            {
                return;
            }

            ParsePlaybackData(playbackData);
            playerLogic.PlaybackData = playbackData;

            Model.IsPlaylistModeEnabled = playbackData.IsPlaylistModeEnabled;
            PlaybackItem currentPlaybackItem = playlistManager.GetCurrentPlaybackItem();

            // In playlist mode playback joins the running item at its live offset: an item that
            // started 10 minutes ago begins 10 minutes in.
            if (playbackData.IsPlaylistModeEnabled && currentPlaybackItem != null)
            {
                Model.TimeModel.StartPositionSpan = DateTimeOffset.Now - currentPlaybackItem.Start;
            }

            await PlayPlaybackItemAsync(currentPlaybackItem);

            await userTransactionsService.UpdateUserProductsAsync();
        }

        /// <summary>
        /// A null item or blank URL reports StreamNotFound. Otherwise the item's tracks go to the
        /// track manager and external subtitles before playback starts with the stored license
        /// data.
        /// </summary>
        protected async Task PlayPlaybackItemAsync(PlaybackItem item)
        {
            if (string.IsNullOrWhiteSpace(item?.StreamUrl))
            {
                await playerErrorHandler.HandleErrorAsync(PlayerError.StreamNotFound);
                return;
            }

            playerTrackManager.MediaTracks = item.MediaTracks;
            playerLogic.SetExternalSubtitlesSource(item.MediaTracks);
            await PlayDrmAsync(item.StreamUrl, playbackData.LicenseType, playbackData.LicenseUrl, playbackData.CustomData);
        }

        /// <summary>
        /// Used by the scheduled refresh. It only takes in the new data and possibly schedules the
        /// next refresh, without restarting the stream that is playing.
        /// </summary>
        protected async Task RefreshAcquireContentHandlerAsync(PlaybackData playbackData)
        {
            if (disposed || playbackData.PlaybackItems == null || playbackData.PlaybackItems.Count == 0)
            {
                return;
            }

            ParsePlaybackData(playbackData);
            await Task.FromResult(0);
        }

        /// <summary>
        /// The old refresh subscription is dropped before a new one may be scheduled, so at most
        /// one refresh is pending. Playlist mode turns timeshift off.
        /// </summary>
        protected void ParsePlaybackData(PlaybackData playbackData)
        {
            this.playbackData = playbackData;

            ResetRefreshAcTask();

            if (playbackData.RefreshTime.HasValue)
            {
                SetAcTask(playbackData.RefreshTime.Value);
            }

            if (playbackData.IsPlaylistModeEnabled)
            {
                timeshiftManager.ForceTimeshiftEnabledState(false);
            }

            playlistManager.SetupManager(playbackData);
        }

        protected void ResetRefreshAcTask()
        {
            if (refreshAcDisposable != null)
            {
                refreshAcDisposable.Dispose();
                refreshAcDisposable = null;
            }
        }

        /// <summary>
        /// Ticks from the interval are skipped until the given time, and the first tick at or after
        /// it runs one re-acquire with the CAP start ping suppressed. A RefreshTime of 12:00:00
        /// fires within about a second after that. Concat makes the async work part of the
        /// subscription, so disposing refreshAcDisposable before it fires cancels it.
        /// </summary>
        protected void SetAcTask(DateTimeOffset timeToCallAc)
        {
            refreshAcDisposable = refreshAcObservable
                .SkipUntil(timeToCallAc)
                .Take(1)
                .Select(x => Observable.FromAsync(async () =>
                {
                    canSendStartCapPing = false;
                    await CallAcquireContentAsync(lastPlayedCodename, RefreshAcquireContentHandlerAsync);
                    canSendStartCapPing = true;
                })).Concat().Subscribe();
        }

        /// <summary>
        /// Stop followed by Start restarts the 3.5 s countdown from zero; after disposal the timers
        /// are left alone.
        /// </summary>
        protected void RestartHideControlsTimer()
        {
            if (disposed)
            {
                return;
            }

            hideControlsTimer.Stop();
            hideControlsTimer.Start();
        }

        /// <summary>
        /// Called from the constructor. The seek buttons get labels such as "-30s" when
        /// BackwardScrollSeconds is 30 and the seconds abbreviation is "s". The playlist
        /// subscription plays each item the manager reports ready.
        /// </summary>
        protected void Initialize()
        {
            isPlayerActive = false;
            Model.IsBeginBufferingEnded = false;

            hideControlsTimer = new Timer();
            hideControlsTimer.Elapsed += HideControls;
            hideControlsTimer.Interval = controlsAutoHideTime;
            updaterTimer = new Timer();
            updaterTimer.Elapsed += UpdateProgress;
            updaterTimer.Interval = TimeSpan.FromSeconds(1).TotalMilliseconds;

            var secondsShortcut = stringsService.Format("sdk.secondsShortcut");
            Model.TimeshiftModel.SeekBackwardButtonDescription = $"-{timeshiftManager.BackwardScrollSeconds}{secondsShortcut}";
            Model.TimeshiftModel.SeekForwardButtonDescription = $"+{timeshiftManager.ForwardScrollSeconds}{secondsShortcut}";

            Model.IsAirPlayIconVisible = IsAirPlayIconVisible;

            refreshAcObservable = Observable.Interval(TimeSpan.FromSeconds(1));

            playlistManagerDisposable = playlistManager.OnItemReadyToPlay.Subscribe(HandleItemFromPlaylist);
        }

        /// <summary>
        /// Closes every open popup without animation before destroying the player scope, so no
        /// popup outlives the player.
        /// </summary>
        protected virtual async Task OnErrorAlertClosed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAllAsync(false);
            }

            await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
        }

        /// <summary>
        /// Runs every second on the main thread. Buffered progress is always refreshed, but
        /// playback progress and the timeshift flag are frozen while the slider is dragged, a seek
        /// is running or playback is paused.
        /// </summary>
        protected void UpdateProgress(object sender, ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                playerModelUpdater.UpdateBufferedProgress();

                if (isSliderTracking || isSeeking || !Model.IsPlayButtonPressed)
                {
                    return;
                }

                playerModelUpdater.UpdateProgress();
                timeshiftManager.UpdateTimeshiftFlag();
            });
        }

        /// <summary>
        /// Clears the start position so each playlist item starts at its own beginning rather than
        /// at an offset left by the previous item.
        /// </summary>
        protected async void HandleItemFromPlaylist(PlaybackItem playbackItem)
        {
            Model.TimeModel.StartPositionSpan = null;
            await PlayPlaybackItemAsync(playbackItem);
        }

        #region Commands
        /// <summary>
        /// Each command property below raises PropertyChanged only when a different command
        /// instance is assigned; SetCommands fills them all.
        /// </summary>
        public ICommand AudioSelectedCommand
        {
            get => audioSelectedCommand;
            set
            {
                if (Equals(audioSelectedCommand, value))
                {
                    return;
                }

                audioSelectedCommand = value;
                OnPropertyChanged(nameof(AudioSelectedCommand));
            }
        }

        public ICommand BackToLiveCommand
        {
            get => backToLiveCommand;
            set
            {
                if (Equals(backToLiveCommand, value))
                {
                    return;
                }

                backToLiveCommand = value;
                OnPropertyChanged(nameof(BackToLiveCommand));
            }
        }

        public ICommand CloseCatchupAvailablePopupCommand
        {
            get => closeCatchupAvailablePopupCommand;
            set
            {
                if (Equals(closeCatchupAvailablePopupCommand, value))
                {
                    return;
                }

                closeCatchupAvailablePopupCommand = value;
                OnPropertyChanged(nameof(CloseCatchupAvailablePopupCommand));
            }
        }

        public ICommand CloseNextAssetPopupCommand
        {
            get => closeNextAssetPopupCommand;
            set
            {
                if (Equals(closeNextAssetPopupCommand, value))
                {
                    return;
                }

                closeNextAssetPopupCommand = value;
                OnPropertyChanged(nameof(CloseNextAssetPopupCommand));
            }
        }

        public ICommand ClosePlayerCommand
        {
            get => closePlayerCommand;
            set
            {
                if (Equals(closePlayerCommand, value))
                {
                    return;
                }

                closePlayerCommand = value;
                OnPropertyChanged(nameof(ClosePlayerCommand));
            }
        }

        public ICommand ControlsVisibilityCommand
        {
            get => controlsVisibilityCommand;
            set
            {
                if (Equals(controlsVisibilityCommand, value))
                {
                    return;
                }

                controlsVisibilityCommand = value;
                OnPropertyChanged(nameof(ControlsVisibilityCommand));
            }
        }

        public ICommand OnSliderChangedCommand
        {
            get => onSliderChangedCommand;
            set
            {
                if (Equals(onSliderChangedCommand, value))
                {
                    return;
                }

                onSliderChangedCommand = value;
                OnPropertyChanged(nameof(OnSliderChangedCommand));
            }
        }

        public ICommand PauseCommand
        {
            get => pauseCommand;
            set
            {
                if (Equals(pauseCommand, value))
                {
                    return;
                }

                pauseCommand = value;
                OnPropertyChanged(nameof(PauseCommand));
            }
        }

        /// <summary>
        /// The setter is protected, so only this class or a subclass can replace it.
        /// </summary>
        public ICommand PlayCatchupCommand
        {
            get => playCatchupCommand;
            protected set
            {
                if (Equals(playCatchupCommand, value))
                {
                    return;
                }

                playCatchupCommand = value;
                OnPropertyChanged(nameof(PlayCatchupCommand));
            }
        }

        public ICommand PlayCommand
        {
            get => playCommand;
            set
            {
                if (Equals(playCommand, value))
                {
                    return;
                }

                playCommand = value;
                OnPropertyChanged(nameof(PlayCommand));
            }
        }

        public ICommand QualitySelectedCommand
        {
            get => qualitySelectedCommand;
            set
            {
                if (Equals(qualitySelectedCommand, value))
                {
                    return;
                }

                qualitySelectedCommand = value;
                OnPropertyChanged(nameof(QualitySelectedCommand));
            }
        }

        /// <summary>
        /// The setter is protected, like PlayCatchupCommand's.
        /// </summary>
        public ICommand ScheduleRecordingCommand
        {
            get => scheduleRecordingCommand;
            protected set
            {
                if (Equals(scheduleRecordingCommand, value))
                {
                    return;
                }

                scheduleRecordingCommand = value;
                OnPropertyChanged(nameof(ScheduleRecordingCommand));
            }
        }

        public ICommand SeekBackwardCommand
        {
            get => seekBackwardCommand;
            set
            {
                if (Equals(seekBackwardCommand, value))
                {
                    return;
                }

                seekBackwardCommand = value;
                OnPropertyChanged(nameof(SeekBackwardCommand));
            }
        }

        public ICommand SeekForwardCommand
        {
            get => seekForwardCommand;
            set
            {
                if (Equals(seekForwardCommand, value))
                {
                    return;
                }

                seekForwardCommand = value;
                OnPropertyChanged(nameof(SeekForwardCommand));
            }
        }

        public ICommand StartOverCommand
        {
            get => startOverCommand;
            set
            {
                if (Equals(startOverCommand, value))
                {
                    return;
                }

                startOverCommand = value;
                OnPropertyChanged(nameof(StartOverCommand));
            }
        }

        public ICommand SubtitleSelectedCommand
        {
            get => subtitleSelectedCommand;
            set
            {
                if (Equals(subtitleSelectedCommand, value))
                {
                    return;
                }

                subtitleSelectedCommand = value;
                OnPropertyChanged(nameof(SubtitleSelectedCommand));
            }
        }

        public ICommand TransformToFloatingCommand
        {
            get => transformToFloatingCommand;
            set
            {
                if (Equals(transformToFloatingCommand, value))
                {
                    return;
                }

                transformToFloatingCommand = value;
                OnPropertyChanged(nameof(TransformToFloatingCommand));
            }
        }

        public ICommand TransformToFullscreenCommand
        {
            get => transformToFullscreenCommand;
            set
            {
                if (Equals(transformToFullscreenCommand, value))
                {
                    return;
                }

                transformToFullscreenCommand = value;
                OnPropertyChanged(nameof(TransformToFullscreenCommand));
            }
        }

        public ICommand TransformToWindowedModeCommand
        {
            get => transformToWindowedModeCommand;
            set
            {
                if (Equals(transformToWindowedModeCommand, value))
                {
                    return;
                }

                transformToWindowedModeCommand = value;
                OnPropertyChanged(nameof(TransformToWindowedModeCommand));
            }
        }

        /// <summary>
        /// True only on iOS with AirPlay enabled in the SDK configuration; read once in Initialize.
        /// </summary>
        protected virtual bool IsAirPlayIconVisible => Device.RuntimePlatform == Device.iOS && appConfigurationContainer.Configuration.IsAirPlayEnabled;

        PlayerModel IPlayerController.Model => Model;
        #endregion

        /// <summary>
        /// Most commands restart the hide-controls timer first, so any interaction keeps the
        /// controls on screen another 3.5 s. Can-execute predicates gate live navigation on the
        /// timeshift model and block recording while a request runs.
        /// </summary>
        protected override void SetCommands()
        {
            AudioSelectedCommand = new Command<TrackModel>((TrackModel trackModel) =>
            {
                RestartHideControlsTimer();
                playerTrackManager.SelectAudio(trackModel);
            });

            BackToLiveCommand = new Command(() =>
            {
                RestartHideControlsTimer();
                SeekToLive();
            }, () => Model.TimeshiftModel.IsInTimeShiftMode);

            CloseCatchupAvailablePopupCommand = new Command(() =>
            {
                Model.IsCatchupAvailablePopupVisible = false;
            });

            CloseNextAssetPopupCommand = new Command(() =>
            {
                Model.IsNextAssetPopupVisible = false;
            });

            ClosePlayerCommand = new Command(async () =>
            {
                await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
            });

            ControlsVisibilityCommand = new Command(() =>
            {
                ToggleControlsVisibility();
            });

            // Dragging the slider is split into start, move and stop: start freezes progress
            // updates, move previews the time, stop seeks. Other event types only restart the hide
            // timer.
            OnSliderChangedCommand = new Command<SliderChangedEventData>(sliderChangedEventData =>
            {
                RestartHideControlsTimer();

                switch (sliderChangedEventData.SliderEventType)
                {
                    case SliderChangedEventType.StartTracking:
                        OnStartTracking();
                        break;
                    case SliderChangedEventType.StopTracking:
                        OnStopTracking();
                        break;
                    case SliderChangedEventType.ProgressChanged:
                        OnSliderValueChanged(sliderChangedEventData.SliderValue);
                        break;
                }
            });

            PauseCommand = new Command(() =>
            {
                RestartHideControlsTimer();
                Pause();
            });

            // Hides the popup and plays the asset saved at pause time.
            PlayCatchupCommand = new Command(async () =>
            {
                RestartHideControlsTimer();
                Model.IsCatchupAvailablePopupVisible = false;
                await PlayAssetThatBecameCatchupAsync(pausedAssetModel);
            });

            // Toggles on IsPlayButtonPressed: a playing player pauses, a paused one goes through
            // the resume rules.
            PlayCommand = new Command(async () =>
            {
                RestartHideControlsTimer();

                if (Model.IsPlayButtonPressed)
                {
                    Pause();
                }
                else
                {
                    await ResumeAsync();
                }
            });

            QualitySelectedCommand = new Command<TrackModel>((TrackModel trackModel) =>
            {
                RestartHideControlsTimer();
                playerTrackManager.SelectQuality(trackModel);
            });

            ScheduleRecordingCommand = new Command(async () =>
            {
                RestartHideControlsTimer();

                if (Model.RecordingModel.IsRecordingAvailable)
                {
                    await ScheduleRecordingActionAsync();
                }
            }, () => !isRecordingActionInvoked);

            SeekBackwardCommand = new Command(() =>
            {
                RestartHideControlsTimer();
                playerAnalitics.ButtonPressStateSpecific("windowmode_backward", "player_backward");
                Model.TimeModel.Progress = timeshiftManager.SeekBackward();
            }, () => Model.TimeshiftModel.CanSeekBackward);

            SeekForwardCommand = new Command(() =>
            {
                RestartHideControlsTimer();
                playerAnalitics.ButtonPressStateSpecific("windowmode_forward", "player_forward");
                Model.TimeModel.Progress = timeshiftManager.SeekForward();
            }, () => Model.TimeshiftModel.CanSeekForward);

            StartOverCommand = new Command(() =>
            {
                RestartHideControlsTimer();

                trackersManager.HandleRestartPressed();
                playerAnalitics.ButtonPressStateSpecific("windowmode_startover", "player_startover");
                Model.TimeModel.Progress = timeshiftManager.StartOver();
            }, () => Model.TimeshiftModel.CanSeek);

            SubtitleSelectedCommand = new Command<TrackModel>((TrackModel trackModel) =>
            {
                RestartHideControlsTimer();
                playerTrackManager.SelectSubtitles(trackModel);
            });

            TransformToFloatingCommand = new Command(async () =>
            {
                trackersManager.SetIsFullscreen(false);
                playerAnalitics.ButtonPress("Player-exitfullscreen");
                await playerEventFactory.ExecuteAsync("TransformToFloatingCommand");
            });

            TransformToFullscreenCommand = new Command(async () =>
            {
                RestartHideControlsTimer();

                trackersManager.SetIsFullscreen(true);
                playerAnalitics.ButtonPress("windowmode_fullscreen");
                await playerEventFactory.ExecuteAsync("TransformToFullscreenCommand");
            });

            TransformToWindowedModeCommand = new Command(async () =>
            {
                RestartHideControlsTimer();

                trackersManager.SetIsFullscreen(false);
                playerAnalitics.ButtonPress("Player-exitfullscreen");
                await playerEventFactory.ExecuteAsync("TransformToWindowedModeCommand");
            });
        }

        /// <summary>
        /// The hide timer runs only while the controls are shown, so hidden controls are not hidden
        /// again.
        /// </summary>
        public void ToggleControlsVisibility()
        {
            Model.ControlsVisibility = !Model.ControlsVisibility;
            hideControlsTimer.Stop();

            if (Model.ControlsVisibility)
            {
                hideControlsTimer.Start();
            }
        }

        /// <summary>
        /// Plays the programme from the seconds stored as its continue-watching point at pause
        /// time, so catchup picks up where live playback stopped.
        /// </summary>
        protected virtual async Task PlayAssetThatBecameCatchupAsync(IPlayAssetModel tileModel)
        {
            var playAssetService = playerManagerService.Resolve<IPlayAssetService>();

            tileModel.StartPosition = tileModel.ContinueWatchingSeconds;
            await playAssetService.PlayAssetAsync(tileModel);
        }

        protected void ResumeInternal()
        {
            RestartHideControlsTimer();
            playerLogic.Resume();
            Model.IsPlayButtonPressed = true;
        }

        /// <summary>
        /// The in-flight flag is cleared on every exit after it is set: on an exception, which is
        /// rethrown, on a null result, and at the end. On success the asset is marked recorded if
        /// its programme has already ended, else scheduled. Any other outcome, including a success
        /// for an asset that is not an IEpgAssetPermissionModel, goes to the recording error
        /// manager.
        /// </summary>
        protected virtual async Task ScheduleRecordingActionAsync()
        {
            if (Model.AssetDetails == null)
            {
                return;
            }

            isRecordingActionInvoked = true;
            playerAnalitics.ButtonPressStateSpecific("windowmode_record", "player_record");
            
            ScheduleRecordingResult result;
            try
            {
                result = await networkPvrRecordingsManager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = Model.AssetDetails.Codename });
            }
            catch
            {
                isRecordingActionInvoked = false;
                throw;
            }

            if (result == null)
            {
                isRecordingActionInvoked = false;
                return;
            }

            var assetPermissionModel = Model.AssetDetails as IEpgAssetPermissionModel;

            if (result.Success && assetPermissionModel != null)
            {
                if (assetPermissionModel.Stop < DateTimeOffset.Now)
                {
                    assetPermissionModel.IsRecorded = true;
                }
                else
                {
                    assetPermissionModel.IsScheduled = true;
                }

                // Update data on watching page
                UpdateAssetData(Model.AssetDetails);
                // Update data on details page
                MessagingCenter.Send(this, "UpdateRecordingInfo");

                // One of the two flags was just set to true, so a message is always chosen here.
                var toastMessageCodename = assetPermissionModel.IsRecorded ? "sdk.programWasRecorded" :
                    assetPermissionModel.IsScheduled ? "sdk.programSetToRecord" : null;

                if (!string.IsNullOrWhiteSpace(toastMessageCodename))
                {
                    toastService.ShowToast(stringsService.Format(toastMessageCodename));
                }
            }
            else
            {
                await recordingErrorManager.HandleErrorAsync(result.MessageCodename, result);
            }

            isRecordingActionInvoked = false;
        }

        /// <summary>
        /// Going live also resumes a paused player, so the button does not leave the player stuck
        /// at the live edge while paused.
        /// </summary>
        protected void SeekToLive()
        {
            playerAnalitics.ButtonPressStateSpecific("windowmode_tolive", "player_tolive");
            timeshiftManager.SeekToLive();

            if (!Model.IsPlayButtonPressed)
            {
                ResumeInternal();
            }
        }

        /// <summary>
        /// async void because it is an Rx subscription handler. The record button is made visible
        /// first. For scheduled or recorded assets it shows their status and disables recording.
        /// Otherwise it asks for permission and offers network PVR recording or hides the button,
        /// leaving the view unchanged if the scope is gone or the answer is null.
        /// </summary>
        protected async void UpdateAssetData(IPlayAssetModel playAssetModel)
        {
            playerAnalitics.Title = playAssetModel.Title;
            Model.RecordingModel.RecordButtonVisibility = true;

            if (playbackData?.IsPlaylistModeEnabled ?? false)
            {
                timeshiftManager.ForceTimeshiftEnabledState(false);
            }

            if (!(playAssetModel is AssetModel assetModel))
            {
                return;
            }

            if (assetModel.IsScheduled || assetModel.IsRecorded)
            {
                Model.RecordingModel.RecordButtonDescription = stringsService.Format(assetModel.IsScheduled ? "sdk.recording" : "sdk.assetRecorded");
                Model.RecordingModel.AndroidRecordButtonIcon = "\uE98C";
                Model.RecordingModel.IosRecordButtonIcon = "\uE98C";
                Model.RecordingModel.IsRecordingAvailable = false;
            }
            else
            {
                if (!playerManagerService.PlayerScopeIsLife) { return; }

                var result = await permissionService.Value.CheckUserPermissionAsync(assetModel);

                if (result == null) { return; }

                if (result.CanRecordNetworkPvr)
                {
                    Model.RecordingModel.RecordButtonDescription = stringsService.Format("sdk.recordLabel");
                    Model.RecordingModel.AndroidRecordButtonIcon = "\uE9C1";
                    Model.RecordingModel.IosRecordButtonIcon = "\uE9C1";
                    Model.RecordingModel.IsRecordingAvailable = true;
                }
                else
                {
                    Model.RecordingModel.RecordButtonVisibility = false;
                }
            }
        }

        /// <summary>
        /// Only managed cleanup: open popups are closed, the updater tick is unhooked, and the
        /// refresh and playlist subscriptions are disposed and cleared so later null checks skip
        /// them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAllAsync(false);
                }

                updaterTimer.Elapsed -= UpdateProgress;

                refreshAcDisposable?.Dispose();
                refreshAcDisposable = null;
                playlistManagerDisposable?.Dispose();
                playlistManagerDisposable = null;
            }

            base.Dispose(disposing);
        }
    }
}
