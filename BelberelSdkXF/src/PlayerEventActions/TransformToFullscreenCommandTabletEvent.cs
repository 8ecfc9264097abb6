/*
 * Switches the tablet player to fullscreen on command. It enters fullscreen UI mode first, then
 * waits for the container transform or for cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using Abstractions.Infrastructure;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class TransformToFullscreenCommandTabletEvent : BasePlayerEvent
    {
        #region Fields

        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;

        #endregion

        public TransformToFullscreenCommandTabletEvent(IPlayerContainer playerContainer, IScreenService screenService)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        /// <summary>
        /// CanCancel returns true for these keys and for the base class's always-cancel keys.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "TransformToWindowedModeCommand",
            "OnBackButtonPressed",
            "DisappearingAssetPage"
        };

        #region Overrides of BasePlayerEvent

        protected override async Task PlayerEventActionAsync()
        {
            // Fullscreen UI mode is entered before the transform is started.
            this.screenService.EnterFullscreenMode();

            var setTransformationTask = this.playerContainer.SetTransformAsync("Fullscreen");
            // Cancellation ends only the wait; the transform continues.
            await WaitForActionAsync(setTransformationTask);
        }

        #endregion
    }
}
