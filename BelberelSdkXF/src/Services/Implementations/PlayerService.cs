/*
 * Routes playback requests either to the Chromecast service, when a cast session is connected, or
 * to the local player controller. Each play method first checks internet connectivity and resets
 * the controller's cap before routing. It then remembers the last codename or URL it played.
 * RetryPlayAsync and the cast hand-off read those remembered values: when a cast session connects
 * during playback, the hand-off captures the timeshift offset and progress, closes the local
 * player and starts the same media on the cast device. The constructor subscribes to cast-session
 * updates and initializes trackers. Dispose releases that subscription and makes
 * CreatePlayerContainer a no-op. Pause, play and cast events are each recorded as a Sentry
 * breadcrumb.
 */
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Dordenor.Video.Contracts;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Portable.Data;
using Dordenor.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Services.Implementations
{
    public class PlayerService : IPlayerService, IDisposable
    {
        private readonly IConnectionStateManager connectionStateManager;
        private readonly INavigationService navigationService;
        private readonly IPlayerContainer playerContainer;
        private readonly IChromecastService chromecastService;
        private readonly IPlayerEventFactory playerEventFactory;
        private readonly ISentryClient sentryClient;
        private readonly IPlayerController playerController;
        private readonly IPlayerModelUpdater playerModelUpdater;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        private readonly ITimeshiftManager timeshiftManager;
        private readonly IPlayerLogic playerLogic;
        private readonly IConfigurationContainer<BelberelSdkConfiguration> appConfigurationContainer;
        private readonly IPlayerManagerServiceXf playerManagerService;

        private bool disposed;
        /// <summary>
        /// This is kept so that Dispose can end the cast-session subscription made in the
        /// constructor.
        /// </summary>
        private IDisposable castSessionUpdatedSubscription;

        /// <summary>
        /// At most one of currentMediaCodename and currentMediaUrl is non-empty. Each play method
        /// clears one before starting playback and sets the other only after the awaited playback
        /// call returns. Empty means nothing of that kind is remembered.
        /// </summary>
        private string currentMediaCodename = string.Empty;
        private string currentMediaUrl = string.Empty;

        public PlayerService(
            IConnectionStateManager connectionStateManager,
            INavigationService navigationService,
            IPlayerContainer playerContainer,
            IChromecastService chromecastService,
            IPlayerEventFactory playerEventFactory,
            ISentryClient sentryClient,
            IPlayerController playerController,
            IPlayerModelUpdater playerModelUpdater,
            IPlayerMeasurementsProvider playerMeasurementsProvider,
            IScreenService screenService,
            ITimeshiftManager timeshiftManager,
            IPlayerLogic playerLogic,
            IConfigurationContainer<BelberelSdkConfiguration> appConfigurationContainer,
            IPlayerManagerServiceXf playerManagerService,
            ITrackersManager trackersManager)
        {
            this.connectionStateManager = connectionStateManager;
            this.navigationService = navigationService;
            this.playerContainer = playerContainer;
            this.chromecastService = chromecastService;
            this.playerEventFactory = playerEventFactory;
            this.sentryClient = sentryClient;
            this.playerController = playerController;
            this.playerModelUpdater = playerModelUpdater;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
            this.screenService = screenService;
            this.timeshiftManager = timeshiftManager;
            this.playerLogic = playerLogic;
            this.appConfigurationContainer = appConfigurationContainer;
            this.playerManagerService = playerManagerService;

            // The handler is async void, so exceptions from the cast hand-off are not returned to
            // the subscription.
            castSessionUpdatedSubscription = this.chromecastService.OnCastSessionUpdated
                                                                   .Subscribe(CastSessionUpdatedAsync);

            trackersManager.InitializeTrackers();
        }

        public void CreatePlayerContainer()
        {
            // After disposal, or while a cast session is connected, no local player container is
            // shown.
            if (disposed || chromecastService.IsConnected)
            {
                return;
            }

            // A container that is already active is left untouched. Otherwise it is shown and
            // scaled to 16:9 through the measurements provider under the name "Container", and the
            // orientation sensor is set on phones only.
            if (!playerContainer.IsActive)
            {
                playerContainer.ShowPlayer();
                ScaleContainer();

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    screenService.SetOrientationSensor();
                }
            }
        }

        public PlaybackInfo GetPlaybackInfo()
        {
            var model = playerController.Model;
            // Missing asset details give null channel and asset codenames. The timeshift offset,
            // which is whole seconds, becomes a TimeSpan; for example, 90 gives 00:01:30.
            return new PlaybackInfo(
                   model.AssetDetails?.ChannelCodename,
                   model.AssetDetails?.Codename,
                   model.VideoType,
                   model.TimeshiftModel.IsInTimeShiftMode,
                   model.TimeModel.Progress,
                   new TimeSpan(0, 0, timeshiftManager.GetTimeShiftOffsetSeconds()),
                   model.TimeModel.Duration);
        }

        public bool IsPlaying()
        {
            var isPlaying = false;

            isPlaying = playerController.GetIsPlaying();

            // Media playing on the cast device counts as playing even when the local controller is
            // idle. CastConnectedAsync relies on this when it decides whether to hand off.
            if (chromecastService.IsCastingMedia)
            {
                isPlaying = true;
            }

            return isPlaying;
        }

        public void PausePlayer()
        {
            if (playerController == null)
            {
                return;
            }

            playerController.Pause();
            sentryClient.AddTrail(new Breadcrumb("player.pause")
            {
                Level = BreadcrumbLevel.Info
            });
        }

        public async Task PlayDrmAsync(string url, DrmSystemType licenseType, string licenseUrl, string customData)
        {
            // When offline, only the network alert check runs; nothing is played and the
            // remembered media stays unchanged.
            if (!connectionStateManager.IsConnectedToInternet)
            {
                await connectionStateManager.CheckNetworkAlertVisibilityAsync();
                return;
            }

            // The codename is cleared before playing, so RetryPlayAsync will not replay an earlier
            // codename-based item.
            currentMediaCodename = string.Empty;

            await playerController.ResetCapAsync();
            // DRM streams go to the cast device whenever a session is connected; no configuration
            // flag is checked here, unlike in PlayFromUrlAsync.
            if (chromecastService.IsConnected)
            {
                await chromecastService.PlayStreamAsync(url, licenseUrl, customData, playerController.Model);
            }
            else
            {
                await playerController?.PlayDrmAsync(url, licenseType, licenseUrl, customData);
            }

            // The URL is recorded only after playback starts without throwing; a failed call
            // leaves both remembered values empty.
            currentMediaUrl = url;
            sentryClient.AddTrail(new Breadcrumb("player.play")
            {
                Level = BreadcrumbLevel.Info,
                Data = new Dictionary<string, string>
                {
                    { "url", url },
                    { "license_type", licenseType.ToString() },
                    { "chromecast_on", chromecastService.IsConnected.ToString() }
                }
            });
        }

        public async Task PlayFromCodenameAsync(string codename)
        {
            if (!connectionStateManager.IsConnectedToInternet)
            {
                await connectionStateManager.CheckNetworkAlertVisibilityAsync();
                return;
            }

            // The URL is cleared, so a later cast connection hands off this codename rather than
            // an earlier URL.
            currentMediaUrl = string.Empty;

            await playerController.ResetCapAsync();
            if (chromecastService.IsConnected)
            {
                await chromecastService.PlayStreamByCodenameAsync(codename, playerController.Model);
            }
            else
            {
                await playerController?.CallAcquireContentAsync(codename);
            }

            currentMediaCodename = codename;
            sentryClient.AddTrail(new Breadcrumb("player.play")
            {
                Level = BreadcrumbLevel.Info,
                Data = new Dictionary<string, string>
                {
                    { "codename", codename },
                    { "chromecast_on", chromecastService.IsConnected.ToString() }
                }
            });
        }

        public async Task PlayFromUrlAsync(string url)
        {
            if (!connectionStateManager.IsConnectedToInternet)
            {
                await connectionStateManager.CheckNetworkAlertVisibilityAsync();
                return;
            }

            currentMediaCodename = string.Empty;

            await playerController.ResetCapAsync();
            // Plain URLs are cast only when both a session is connected and the configuration flag
            // is enabled. Otherwise they play locally even while a session is connected.
            if (chromecastService.IsConnected && appConfigurationContainer.Configuration.IsChromecastEnabledForUrlPlayer)
            {
                await chromecastService.PlayStreamAsync(url, playerController.Model);
            }
            else
            {
                await playerController?.PlayAsync(url);
            }

            currentMediaUrl = url;
            sentryClient.AddTrail(new Breadcrumb("player.play")
            {
                Level = BreadcrumbLevel.Info,
                Data = new Dictionary<string, string>
                {
                    { "url", url },
                    { "chromecast_on", chromecastService.IsConnected.ToString() }
                }
            });
        }

        public void ResumePlayer()
        {
            if (playerController == null)
            {
                return;
            }

            // ResumeAsync is not awaited. The continuation adds the breadcrumb only if the task
            // ran to completion, so a faulted or canceled resume leaves no trail.
            playerController.ResumeAsync().ContinueWith(task => sentryClient.AddTrail(new Breadcrumb("player.play")
            {
                Level = BreadcrumbLevel.Info
            }), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public async Task RetryPlayAsync()
        {
            // Only codename-based media is retried, and only on the local player. URL and DRM
            // playback, or a connected cast session, makes this a no-op.
            if (!string.IsNullOrWhiteSpace(currentMediaCodename) && !chromecastService.IsConnected)
            {
                await playerController?.CallAcquireContentAsync(currentMediaCodename);
            }
        }

        public void SetAssetDetails(IPlayAssetModel tile, VideoType videoType)
        {
            playerModelUpdater.SetAssetDetails(tile, videoType);
        }

        private async void CastSessionUpdatedAsync(CastSessionEventData castSessionEventData)
        {
            // Cast event types other than Connected and Disconnected are ignored.
            switch (castSessionEventData.CastSessionEventType)
            {
                case CastSessionEventType.Connected:
                    await CastConnectedAsync(castSessionEventData);
                    break;
                case CastSessionEventType.Disconnected:
                    await CastDisconnectedAsync(castSessionEventData);
                    break;
            }
        }

        private void ScaleContainer()
        {
            // The same container name is read and written. The first call records the container's
            // size before resizing, for a later reset.
            playerMeasurementsProvider.SetContainerMeasurements("Container",
                                                                playerMeasurementsProvider.GetScaledContainerMeasurements(
                                                                    "Container"));
        }

        private async Task CastConnectedAsync(CastSessionEventData castSessionEventData)
        {
            // The hand-off is skipped when nothing is playing, when no media is remembered, or
            // when the remembered item is a URL and URL casting is disabled. For example, with
            // currentMediaUrl set and IsChromecastEnabledForUrlPlayer false, the method returns
            // here.
            if (!IsPlaying() || ((string.IsNullOrWhiteSpace(currentMediaCodename)
                && string.IsNullOrWhiteSpace(currentMediaUrl))
                || (!appConfigurationContainer.Configuration.IsChromecastEnabledForUrlPlayer
                    && !string.IsNullOrWhiteSpace(currentMediaUrl))))
            {
                return;
            }

            sentryClient.AddTrail(new Breadcrumb("player.cast.connected")
            {
                Level = BreadcrumbLevel.Info,
                Data = new Dictionary<string, string>
                {
                    { "current_media_codename", currentMediaCodename },
                    { "current_media_url", currentMediaUrl }
                }
            });

            // The position is captured before ClosePlayer runs, so it reflects the local player's
            // progress and timeshift offset at the moment of the hand-off.
            var startPositionData = new CastStartPositionData
            {
                TimeshiftOffsetSeconds = timeshiftManager.GetTimeShiftOffsetSeconds(),
                Progress = (int)playerLogic.GetProgress()
            };

            await playerEventFactory.ExecuteAsync("ClosePlayer");

            playerManagerService.OnCastConnected();

            var model = playerController.Model;
            // A codename takes precedence. Given the guard above, the URL branch is reached only
            // when a URL is remembered and URL casting is enabled.
            if (!string.IsNullOrWhiteSpace(currentMediaCodename))
            {
                await chromecastService.PlayStreamByCodenameAsync(currentMediaCodename, model, startPositionData);
            }
            else if (appConfigurationContainer.Configuration.IsChromecastEnabledForUrlPlayer)
            {
                await chromecastService.PlayStreamAsync(currentMediaUrl, model, startPositionData);
            }
        }

        private async Task CastDisconnectedAsync(CastSessionEventData castSessionEventData)
        {
            sentryClient.AddTrail(new Breadcrumb("player.cast.disconnected")
            {
                Level = BreadcrumbLevel.Info
            });

            // Disconnecting only tears down the player scope; local playback is not resumed here.
            await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call does nothing because of the disposed flag. The subscription is released
        /// only when disposing is true, but disposed is set in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    castSessionUpdatedSubscription?.Dispose();
                    castSessionUpdatedSubscription = null;
                }

                disposed = true;
            }
        }
    }
}
