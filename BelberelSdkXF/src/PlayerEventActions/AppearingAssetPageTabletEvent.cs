/*
 * Handles the tablet asset page appearing. Default UI visibility is restored, the Container
 * measurements are replaced by their scaled values, and the player is transformed to the Window
 * layout. It matches the phone handler, except that orientation is left unchanged.
 */
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri AppearingAssetPageTablet.
    /// </summary>
    public class AppearingAssetPageTabletEvent : BasePlayerEvent
    {
        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;

        public AppearingAssetPageTabletEvent(IPlayerContainer playerContainer,
            IScreenService screenService,
            IPlayerMeasurementsProvider playerMeasurementsProvider)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
        }

        protected override async Task PlayerEventActionAsync()
        {
            screenService.RevertDefaultUiVisibility();

            // Measurements are updated first, so the Window transform starts only after Container
            // holds its scaled values.
            playerMeasurementsProvider.SetContainerMeasurements("Container", playerMeasurementsProvider.GetScaledContainerMeasurements("Container"));

            await playerContainer.SetTransformAsync("Window");
        }
    }
}
