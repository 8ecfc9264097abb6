/*
 * Reopens the player page when the floating player is tapped on a tablet. It switches the player
 * to windowed mode, navigates to the page stored as the current page model and rescales the
 * container measurements, then waits for the transform and the navigation or for cancellation.
 * Unlike the phone variant, it adds no delay and does not touch orientation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Infrastructure;
    using Infrastructure;
    using Dordenor.Sdk.XF.Services;
    using Abstractions.Services;
    using Services;

    public class OnFloatingPlayerClickTabletEvent : BasePlayerEvent
    {
        #region Fields

        private readonly INavigationService navigationService;
        private readonly IPlayerContainer playerContainer;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;

        #endregion

        #region Constructors

        public OnFloatingPlayerClickTabletEvent(
            INavigationService navigationService,
            IPlayerContainer playerContainer,
            IPlayerManagerServiceXf playerManagerService,
            IPlayerMeasurementsProvider playerMeasurementsProvider)
        {
            this.navigationService = navigationService;
            this.playerContainer = playerContainer;
            this.playerManagerService = playerManagerService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
        }

        #endregion

        /// <summary>
        /// Only this key and the base class's always-cancel keys make CanCancel return true.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "DisappearingAssetPage"
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // When there is no current page model, the method returns before the player mode or
            // the navigation stack changes.
            var pageModel = this.playerManagerService.CurrentPageModel;
            if (pageModel == null)
            {
                return;
            }

            var playerModeParameter = "Window";

            // The transform and the navigation are started together and awaited as a pair below.
            var transformationTask = this.playerContainer.SetTransformAsync(playerModeParameter);

            var openPlayerTask = this.navigationService.NavigationPages.NavigateToAsync(
                pageModel.PageKey, pageModel.NavigationModel);

            // Writes the scaled "Container" measurements back under the same key, before the wait
            // begins.
            this.playerMeasurementsProvider.SetContainerMeasurements(
                "Container",
                this.playerMeasurementsProvider.GetScaledContainerMeasurements("Container"));

            // Returns once both tasks complete, or earlier if the token is cancelled; the tasks
            // are not stopped.
            await WaitForActionAsync(transformationTask, openPlayerTask);
        }

        #endregion
    }
}
