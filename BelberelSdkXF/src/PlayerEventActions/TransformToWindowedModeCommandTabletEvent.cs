/*
 * Switches the tablet player back to windowed mode on command. It restores the default UI
 * visibility, then waits for the container transform or for cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class TransformToWindowedModeCommandTabletEvent : BasePlayerEvent
    {
        #region Fields
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        #endregion

        #region Constructors
        public TransformToWindowedModeCommandTabletEvent(IScreenService screenService, IPlayerContainer playerContainer)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
        }

        #endregion

        /// <summary>
        /// CanCancel returns true for these keys and for the base class's always-cancel keys.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "TransformToFullscreenCommand",
            "OnBackButtonPressed",
            "DisappearingAssetPage",
            "TransformToFloatingCommand"
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // UI visibility is restored before the transform to windowed mode starts.
            this.screenService.RevertDefaultUiVisibility();

            var setTransformationTask = this.playerContainer.SetTransformAsync("Window");
            // Returns on completion of the transform or on cancellation, whichever comes first.
            await WaitForActionAsync(setTransformationTask);
        }

        #endregion
    }
}
