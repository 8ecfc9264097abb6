/*
 * Turns the tablet player into a floating player on command. It starts the floating transform and
 * a back navigation together, restores the default UI while they run, and waits for both or for
 * cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.XF.Services;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class TransformToFloatingCommandTabletEvent : BasePlayerEvent
    {
        #region Constructors
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        private readonly INavigationService navigationService;

        public TransformToFloatingCommandTabletEvent(INavigationService navigationService, IScreenService screenService, IPlayerContainer playerContainer)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
            this.navigationService = navigationService;
        }

        #endregion

        /// <summary>
        /// CanInvokeAfter returns false for this key.
        /// </summary>
        protected override IEnumerable<string> CantInvokeAfter => new[]
        {
            "DisappearingAssetPage",
        };

        /// <summary>
        /// CanCancel returns true for these keys and for the base class's always-cancel keys.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "AppearingAssetPage",
            "OnFloatingPlayerClick",
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            var transformationToFloatingTask = this.playerContainer.SetTransformAsync("Floating");
            var goBackTask = this.navigationService.GoBackAsync();
            // Runs after both tasks have started, so the UI change overlaps the transform and the
            // navigation.
            this.screenService.RevertDefaultUiVisibility();

            // Returns when the transform and the navigation have both completed, or earlier on
            // cancellation.
            await WaitForActionAsync(transformationToFloatingTask, goBackTask);
        }

        #endregion
    }
}
