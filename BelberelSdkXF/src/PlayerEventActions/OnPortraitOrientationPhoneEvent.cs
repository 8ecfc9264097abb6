/*
 * Returns the phone player to windowed mode when the device turns to portrait. It restores the
 * default UI visibility, then waits for the transform to finish or for cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class OnPortraitOrientationPhoneEvent : BasePlayerEvent
    {
        #region Fields

        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;
        #endregion

        #region Constructors

        public OnPortraitOrientationPhoneEvent(IPlayerContainer playerContainer, IScreenService screenService)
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
            "DisappearingAssetPage",
            "OnBackButtonPressed",
            "TransformToFullscreenCommand",
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // UI visibility is restored before the transform is started.
            this.screenService.RevertDefaultUiVisibility();

            var setTransformationTask = this.playerContainer.SetTransformAsync("Window");
            // Returns when the transform completes or the token fires; the transform itself is
            // never cancelled here.
            await WaitForActionAsync(setTransformationTask);
        }
        #endregion
    }
}
