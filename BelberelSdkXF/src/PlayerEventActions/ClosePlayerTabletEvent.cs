/*
 * Closes the player on a tablet the same way as the phone handler, except that orientation is not
 * forced to portrait. The steps are an optional measurement reset, a player.stop breadcrumb, an
 * awaited destroy and the ClosePlayer action. Keep-screen-on is then turned off and default UI
 * visibility restored.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri ClosePlayerTablet,
    /// </summary>
    public class ClosePlayerTabletEvent : BasePlayerEvent
    {
        private readonly IActionProvider actionProvider;
        private readonly IPlayerController playerController;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        private readonly ISentryClient sentryClient;

        public ClosePlayerTabletEvent(IActionProvider actionProvider,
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
            // The reset runs only when both page models are non-null and equal, so closing from a
            // different page keeps the current Container measurements.
            if (playerManagerService.LastPageModel != null &&
                playerManagerService.CurrentPageModel != null &&
                playerManagerService.LastPageModel.Equals(playerManagerService.CurrentPageModel))
            {
                playerMeasurementsProvider.ResetContainerMeasurements("Container");
            }

            sentryClient.AddTrail(new Breadcrumb("player.stop"));
            // DestroyAsync is awaited before ClosePlayer is invoked, so the action fires only
            // after the player is destroyed; an exception here skips everything after it.
            await playerController.DestroyAsync();
            // Invoke is synchronous here, unlike the InvokeAsync used by the destroy handlers.
            actionProvider.Invoke("ClosePlayer");
            screenService.KeepScreenOn(false);
            screenService.RevertDefaultUiVisibility();
        }
    }
}
