/*
 * Base service for live channel playback. It starts a channel, keeps the current and next EPG
 * program for it, toggles a next-program popup near the end of a program, and when the program
 * changes it re-checks restricted content and refreshes the asset details. PlayAssetAsync must
 * come first: it sets currentAssetTile, which every other method reads for the channel codename
 * and stop time. UpdatePlayerDataAsync refreshes program data and popup state from current
 * playback time. updateTimer fires every UpdateTimerInterval seconds. Disposing releases
 * timerSubscription through Clean. Subclasses supply the PIN view for locked content.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.Pvr.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public abstract class BaseLivePlayerService : IAssetPlayerService, IDisposable
    {
        protected readonly IEpgTileApiConnector epgApiConnector;
        protected readonly IMapper mapper;
        protected readonly IPlayerService playerService;
        protected readonly ISettingsManager settingsManager;
        protected readonly ITileModelFactory tileModelFactory;
        protected readonly IRestrictedContentPermissionService restrictedContentPermissionService;
        protected readonly IStringsService stringService;
        protected readonly IPinDialogService pinDialogService;
        protected readonly IPlayerController playerController;
        protected readonly INetworkPvrRecordingsManager networkPvrRecordingsManager;
        protected IDisposable timerSubscription;
        protected ProgramDataModel currentAssetDataModel;
        protected IPlayAssetModel currentAssetTile;
        protected int beforeEndSeconds;
        protected bool recentlySentNextAssetPopupVisibility;
        protected int showLengthSeconds;
        /// <summary>
        /// Observable.Interval is cold, so nothing ticks until something subscribes; the period is
        /// UpdateTimerInterval, 10 seconds.
        /// </summary>
        protected IObservable<long> updateTimer = Observable.Interval(TimeSpan.FromSeconds(UpdateTimerInterval));
        protected const double UpdateTimerInterval = 10;

        protected bool disposed;

        public BaseLivePlayerService(
            IEpgTileApiConnector epgApiConnector,
            IMapper mapper,
            IPlayerService playerService,
            ISettingsManager settingsManager,
            ITileModelFactory tileModelFactory,
            IRestrictedContentPermissionService restrictedContentPermissionService,
            IStringsService stringService,
            IPinDialogService pinDialogService,
            IPlayerController playerController,
            INetworkPvrRecordingsManager networkPvrRecordingsManager)
        {
            this.epgApiConnector = epgApiConnector;
            this.mapper = mapper;
            this.playerService = playerService;
            this.settingsManager = settingsManager;
            this.tileModelFactory = tileModelFactory;
            this.restrictedContentPermissionService = restrictedContentPermissionService;
            this.stringService = stringService;
            this.pinDialogService = pinDialogService;
            this.playerController = playerController;
            this.networkPvrRecordingsManager = networkPvrRecordingsManager;
        }

        public virtual async Task PlayAssetAsync(IPlayAssetModel playAssetModel)
        {
            // Must be set before the next two calls, which read its ChannelCodename.
            this.currentAssetTile = playAssetModel;

            // Creates the player container before any program data is fetched or playback starts.
            playerService.CreatePlayerContainer();

            await SetNextAssetsAsync();

            await PlayAsync(playAssetModel.ChannelCodename);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing after the first.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                Clean();
            }

            disposed = true;
        }

        protected virtual void Clean()
        {
            // Expects timerSubscription to be assigned by the time the service is disposed.
            timerSubscription.Dispose();
        }

        /// <summary>
        /// Being async void, it cannot be awaited; each caller fires it and carries on.
        /// </summary>
        protected virtual async void UpdatePlayerDataAsync()
        {
            var playbackInfo = this.playerService.GetPlaybackInfo();
            CheckNextAssetPopupVisibility(playbackInfo.IsInTimeShiftMode);

            // In timeshift the effective playback time is now minus the offset. Example: 5 minutes
            // behind live with the program stopping at 20:00, the program counts as over only at
            // 20:05 wall time.
            var timeshiftOffset = playbackInfo.IsInTimeShiftMode ? playbackInfo.TimeShiftOffset : new TimeSpan(0, 0, 0);

            // Before the stop time only the program data is refreshed. Exactly at the stop time
            // neither branch runs.
            if (DateTimeOffset.Now - timeshiftOffset < currentAssetTile.Stop)
            {
                await SetNextAssetsAsync();
            }

            if (DateTimeOffset.Now - timeshiftOffset > currentAssetTile.Stop)
            {
                await SetNextAssetsAsync();

                // check restricted content for changed asset
                var changedAssetModel = mapper.Map<ProgramDataModel, AssetModel>(currentAssetDataModel, true);
                var restrictedContent = await this.restrictedContentPermissionService.GetLockedContentResultAsync(changedAssetModel);
                // Any result other than ContentAvailable shows the PIN view instead of updating
                // the asset details.
                if (restrictedContent.RestrictedContentResult != RestrictedContentResultEnum.ContentAvailable)
                {
                    await DisplayPinViewAsync(restrictedContent);
                }
                else
                {
                    await SetAssetDetailsAsync();
                }
            }
        }

        protected virtual void CheckNextAssetPopupVisibility(bool isInTimeShiftMode)
        {
            // The flag makes the model change only when visibility changes, not on every tick.
            // Timeshift always hides the popup.
            if (IsNextAssetPopupVisible() && !isInTimeShiftMode)
            {
                if (!this.recentlySentNextAssetPopupVisibility)
                {
                    this.playerController.Model.IsNextAssetPopupVisible = true;
                    this.recentlySentNextAssetPopupVisibility = true;
                }
                return;
            }

            if (this.recentlySentNextAssetPopupVisibility)
            {
                this.playerController.Model.IsNextAssetPopupVisible = false;
                this.recentlySentNextAssetPopupVisibility = false;
            }
        }

        protected virtual bool IsNextAssetPopupVisible()
        {
            // Example with BeforeEndSeconds 60 and ShowLengthSeconds 20: the popup shows while 40
            // < timeLeft < 60. With both at their default of 0, the window is empty.
            var timeLeft = (this.currentAssetTile.Stop - DateTimeOffset.Now).TotalSeconds;

            return timeLeft > this.beforeEndSeconds - this.showLengthSeconds
                   && timeLeft < this.beforeEndSeconds;
        }

        protected virtual async Task SetNextAssetsAsync()
        {
            // Asks for a single channel and takes its list. Element 0 is treated as the current
            // program and element 1 as the next.
            var programs = (await epgApiConnector.GetNextProgramsForChannelsAsync<ProgramDataModel>(
                    new[] { currentAssetTile.ChannelCodename }))
                .FirstOrDefault();
            if (programs == null)
            {
                return;
            }

            var currentProgram = programs.ElementAtOrDefault(0);
            if (currentProgram != null)
            {
                this.currentAssetDataModel = currentProgram;
            }

            var nextProgram = programs.ElementAtOrDefault(1);
            // An empty NextAssetModel is still assigned when there is no next program, replacing
            // any earlier data.
            var nextAsset = new NextAssetModel();
            if (nextProgram != null)
            {
                nextAsset.Title = nextProgram.Title;
                // Local times, e.g. "20:00 - 21:30".
                nextAsset.Duration = $"{nextProgram.Start.LocalDateTime:HH:mm} - {nextProgram.Stop.LocalDateTime:HH:mm}";
                nextAsset.Categories = string.Join(", ", nextProgram.Categories.Select(c => c.Name));
                // The season and episode short form is built only when both numbers are present.
                if (!string.IsNullOrEmpty(nextProgram.SeasonNum) && !string.IsNullOrEmpty(nextProgram.EpisodeNum))
                {
                    nextAsset.SeasonEpisodeShortForm =
                        this.stringService.Format("sdk.seasonShort") +
                        nextProgram.SeasonNum +
                        ", " +
                        this.stringService.Format("sdk.episodeShort") +
                        nextProgram.EpisodeNum;
                }
            }

            playerController.Model.NextAssetData = nextAsset;
        }

        protected virtual async Task SetAssetDetailsAsync()
        {
            if (this.currentAssetDataModel == null)
            {
                return;
            }

            // Rebuilds a tile from the current program with the same layout kind.
            var currentTile = (await this.tileModelFactory.CreateTileModelsAsync(
                    new List<BaseTileDataModel> { this.currentAssetDataModel },
                    this.currentAssetTile.MobileLayoutKind))
                .FirstOrDefault();

            if (currentTile != null)
            {
                // A tile that does not implement IPlayAssetModel leaves currentAssetTile null, and
                // no details are pushed.
                this.currentAssetTile = currentTile as IPlayAssetModel;
                if (this.currentAssetTile != null)
                {
                    await UpdateRecordingStatusAsync(this.currentAssetTile as IEpgAssetRecordingStatusModel, this.currentAssetTile.OriginEntityId);

                    this.playerService.SetAssetDetails(this.currentAssetTile, VideoType.Live);
                }
            }
        }

        protected virtual async Task UpdateRecordingStatusAsync(IEpgAssetRecordingStatusModel asset, int originEntityId)
        {
            if (asset == null)
            {
                return;
            }

            var recording = await this.networkPvrRecordingsManager.GetRecordingDataAsync(originEntityId);
            if (recording == null)
            {
                return;
            }

            // Finished means recorded and Scheduled means scheduled. A missing order id becomes 0,
            // and any non-zero order id marks the series as scheduled.
            asset.IsRecorded = recording.Status == RecordingStatus.Finished;
            asset.IsScheduled = recording.Status == RecordingStatus.Scheduled;
            asset.RecordingId = recording.RecordingId;
            asset.RecordingOrderId = recording.RecordingOrderId ?? 0;
            asset.IsSeriesScheduled = asset.RecordingOrderId != 0;
        }

        protected virtual async Task PlayAsync(string channelCodename)
        {
            // Details are pushed before playback. disposed is checked around the await, so a
            // service disposed meanwhile neither starts playback nor loads popup settings.
            this.playerService.SetAssetDetails(currentAssetTile, VideoType.Live);

            if (disposed)
            {
                return;
            }

            await this.playerService.PlayFromCodenameAsync(this.currentAssetTile.ChannelCodename);

            if (disposed)
            {
                return;
            }

            GetSettingsForPopup();
        }

        protected virtual void GetSettingsForPopup()
        {
            var popupConfigKey = "Belberel.Player.Common.Config.PopupShowConfiguration";

            var popupConfig = this.settingsManager.GetSetting<Dictionary<string, int>>(popupConfigKey);
            if (popupConfig != null)
            {
                // TryGetValue sets its out field to 0 when the key is absent, so a missing key
                // resets that value. A null config keeps the previous values.
                popupConfig.TryGetValue("BeforeEndSeconds", out this.beforeEndSeconds);
                popupConfig.TryGetValue("ShowLengthSeconds", out this.showLengthSeconds);
            }
        }

        protected abstract Task DisplayPinViewAsync(IRestrictedContent lockedContentResult);
    }
}
