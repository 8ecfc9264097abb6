/*
 * Handles the phone asset page appearing. The screen returns to sensor orientation and default UI
 * visibility, and the Container measurements are replaced by their scaled values. The player is
 * then transformed to the Window layout, and the method awaits that transform.
 */
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri AppearingAssetPagePhone.
    /// </summary>
    public class AppearingAssetPagePhoneEvent : BasePlayerEvent
    {
        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;

        public AppearingAssetPagePhoneEvent(IPlayerContainer playerContainer,
            IScreenService screenService,
            IPlayerMeasurementsProvider playerMeasurementsProvider)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
        }

        protected override async Task PlayerEventActionAsync()
        {
            // Unlike the tablet handler, the phone handler also switches orientation back to the
            // sensor here.
            screenService.SetOrientationSensor();
            screenService.RevertDefaultUiVisibility();

            // The scaled measurements of Container are written back under the same key before the
            // transform starts.
            playerMeasurementsProvider.SetContainerMeasurements("Container", playerMeasurementsProvider.GetScaledContainerMeasurements("Container"));

            await playerContainer.SetTransformAsync("Window");
        }
    }
}
