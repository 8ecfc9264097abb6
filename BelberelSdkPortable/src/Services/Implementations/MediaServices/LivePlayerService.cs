/*
 * Live-TV player service built on BaseLivePlayerService. The constructor subscribes to the base
 * update timer and refreshes player data on each tick. Ticks count only while a live video is
 * active and playing, or while media is being cast, and only when a current asset tile exists. For
 * restricted content it pauses playback and shows a PIN dialog. One dialog callback reloads the
 * asset details and another destroys the player scope.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations.MediaServices;

public class LivePlayerService : BaseLivePlayerService
{
    private readonly IPlayerEventFactory playerEventFactory;

    public LivePlayerService(IEpgTileApiConnector epgApiConnector, IMapper mapper, IPlayerService playerService,
        ISettingsManager settingsManager,
        IChromecastService chromecastService,
        ITileModelFactory tileModelFactory,
        IRestrictedContentPermissionService restrictedContentPermissionService,
        IStringsService stringService,
        IPinDialogService pinDialogService,
        IPlayerController playerController,
        IPlayerEventFactory playerEventFactory,
        INetworkPvrRecordingsManager networkPvrRecordingsManager) : base(epgApiConnector, mapper,
        playerService, settingsManager, tileModelFactory, restrictedContentPermissionService, stringService,
        pinDialogService, playerController, networkPvrRecordingsManager)
    {
        this.playerEventFactory = playerEventFactory;
        // The && binds tighter than ||, so the tick passes when (live and active and playing) or
        // casting, and in either case a current asset tile must be set. The subscription is stored
        // in timerSubscription, which the base class holds.
        timerSubscription = updateTimer.Where(_ =>
                (this.playerController.Model.VideoType == VideoType.Live &&
                 this.playerController.GetIsActive() &&
                 this.playerController.GetIsPlaying()
                 || chromecastService.IsCastingMedia) && currentAssetTile != null)
            .Subscribe(_ => UpdatePlayerDataAsync());
    }

    protected override async Task DisplayPinViewAsync(IRestrictedContent lockedContentResult)
    {
        // Playback is paused before the dialog opens, so restricted content does not keep playing
        // behind it.
        playerService.PausePlayer();
        // All dialog texts go through the strings service, including the message and button keys
        // taken from the restricted content. The earlier callback re-runs SetAssetDetailsAsync,
        // and the later one stops the player.
        await pinDialogService.DisplayDialogAsync(stringService.Format("sdk.confirmYourPin"), stringService.Format(lockedContentResult.MessageKey),
            stringService.Format(lockedContentResult.OkButtonKey),
            stringService.Format(lockedContentResult.CancelButtonKey),
            stringService.Format("sdk.pin"), async () => await SetAssetDetailsAsync(),
            null, async () => await StopPlayerAsync(), false);
    }

    private async Task StopPlayerAsync()
    {
        // Stopping is done by running the factory's "DestroyPlayerScope" event rather than calling
        // the player service directly.
        await playerEventFactory.ExecuteAsync("DestroyPlayerScope");
    }
}
