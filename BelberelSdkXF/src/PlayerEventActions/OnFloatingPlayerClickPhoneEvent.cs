/*
 * Reopens the player page when the floating player is tapped on a phone. With no current page
 * model it returns without changing anything. Otherwise it starts the switch to windowed mode and
 * the navigation to the stored page together, and rescales the container measurements while both
 * are in flight. It then waits for both plus a 50 ms delay, or for cancellation, and finally hands
 * orientation back to the sensor.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;
    using Dordenor.Sdk.XF.Services;
    using Abstractions.Services;
    using Services;

    public class OnFloatingPlayerClickPhoneEvent : BasePlayerEvent
    {
        #region Fields
        private readonly INavigationService navigationService;
        private readonly IPlayerContainer playerContainer;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        #endregion

        #region Constructors
        public OnFloatingPlayerClickPhoneEvent(
            INavigationService navigationService,
            IPlayerContainer playerContainer,
            IPlayerManagerServiceXf playerManagerService,
            IPlayerMeasurementsProvider playerMeasurementsProvider,
            IScreenService screenService)
        {
            this.navigationService = navigationService;
            this.playerContainer = playerContainer;
            this.playerManagerService = playerManagerService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
            this.screenService = screenService;
        }

        #endregion

        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "DisappearingAssetPage",
            "TransformToFloatingCommand",
            "OnLandscapeOrientation",
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // CurrentPageModel supplies the page key and navigation model of the page to reopen; a
            // null value means no transform and no navigation happen.
            var pageModel = this.playerManagerService.CurrentPageModel;
            if (pageModel == null)
            {
                return;
            }

            var playerModeParameter = "Window";

            // The transform and the navigation tasks are started without awaiting, so they run at
            // the same time.
            var transformationTask = this.playerContainer.SetTransformAsync(playerModeParameter);

            var openPlayerTask = this.navigationService.NavigationPages.NavigateToAsync(
                pageModel.PageKey, pageModel.NavigationModel);

            // Reads the scaled measurements for "Container" and stores them back under the same
            // key.
            this.playerMeasurementsProvider.SetContainerMeasurements(
                "Container",
                this.playerMeasurementsProvider.GetScaledContainerMeasurements("Container"));

            // The 50 ms delay makes the wait last at least that long even when both tasks finish
            // sooner; a cancelled token ends the wait early instead.
            await WaitForActionAsync(transformationTask, openPlayerTask, Task.Delay(50));

            // This runs after the wait in every case, including after cancellation, because
            // WaitForActionAsync does not throw when the token fires.
            this.screenService.SetOrientationSensor();
        }
        #endregion
    }
}
