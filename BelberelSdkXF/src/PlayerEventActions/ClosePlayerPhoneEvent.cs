/*
 * Closes the player on a phone. It may reset the Container measurements, then adds a player.stop
 * breadcrumb through sentryClient, destroys the player and fires the ClosePlayer action. Finally
 * it sets the screen to portrait, turns keep-screen-on off and restores default UI visibility. All
 * steps run in order on the calling thread, and only the destroy is awaited.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri ClosePlayerPhone,
    /// </summary>
    public class ClosePlayerPhoneEvent : BasePlayerEvent
    {
        private readonly IActionProvider actionProvider;
        private readonly IPlayerController playerController;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        private readonly ISentryClient sentryClient;

        public ClosePlayerPhoneEvent(IActionProvider actionProvider,
            IPlayerController playerController,
            IPlayerManagerServiceXf playerManagerService,
            IPlayerMeasurementsProvider playerMeasurementsProvider,
            IScreenService screenService,
            ISentryClient sentryClient)
        {
            this.actionProvider = actionProvider;
            this.playerController = playerController;
            this.playerManagerService = playerManagerService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
            this.screenService = screenService;
            this.sentryClient = sentryClient;
        }

        protected override async Task PlayerEventActionAsync()
        {
            // Container measurements are reset only when both page models are set and
            // LastPageModel equals CurrentPageModel; a null on either side skips the reset.
            if (playerManagerService.LastPageModel != null &&
                playerManagerService.CurrentPageModel != null &&
                playerManagerService.LastPageModel.Equals(playerManagerService.CurrentPageModel))
            {
                playerMeasurementsProvider.ResetContainerMeasurements("Container");
            }

            // The breadcrumb is added before DestroyAsync, so it is recorded even if destroying
            // throws; in that case the action and the screen steps below are skipped.
            sentryClient.AddTrail(new Breadcrumb("player.stop"));
            await playerController.DestroyAsync();
            actionProvider.Invoke("ClosePlayer");
            screenService.SetOrientationPortrait();
            screenService.KeepScreenOn(false);
            screenService.RevertDefaultUiVisibility();
        }
    }
}
