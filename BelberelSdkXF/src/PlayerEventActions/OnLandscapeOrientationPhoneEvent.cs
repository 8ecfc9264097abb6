/*
 * Switches the phone player to fullscreen when the device turns to landscape. It enters fullscreen
 * UI mode first, then waits for the container transform to finish or for cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class OnLandscapeOrientationPhoneEvent : BasePlayerEvent
    {
        #region Fields
        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;
        #endregion

        #region Constructors

        public OnLandscapeOrientationPhoneEvent(IPlayerContainer playerContainer, IScreenService screenService)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        #endregion

        /// <summary>
        /// CanCancel returns true for these keys and for the base class's always-cancel keys.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "TransformToWindowedModeCommand",
            "OnBackButtonPressed",
            "DisappearingAssetPage",
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // The screen is put into fullscreen mode before the transform is started.
            this.screenService.EnterFullscreenMode();

            var setTransformationTask = this.playerContainer.SetTransformAsync("Fullscreen");
            // Resumes on completion or cancellation; a cancelled wait leaves the transform
            // running.
            await WaitForActionAsync(setTransformationTask);
        }

        #endregion
    }
}
