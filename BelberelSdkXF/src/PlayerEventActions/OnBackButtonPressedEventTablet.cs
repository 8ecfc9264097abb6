/*
 * Handles a back press on a tablet player: it logs an exit-fullscreen analytics event, restores
 * the default system UI and switches the player container to windowed mode. It then waits until
 * that transform completes or the event's cancellation token fires.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;
    using Abstractions.Infrastructure;

    public class OnBackButtonPressedEventTablet : BasePlayerEvent<string>
    {
        #region Fields

        private readonly IAnaliticsService analiticsService;
        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;

        #endregion

        #region Constructors

        public OnBackButtonPressedEventTablet(
            IAnaliticsService analiticsService,
            IPlayerContainer playerContainer,
            IScreenService screenService)
        {
            this.analiticsService = analiticsService;
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        #endregion

        /// <summary>
        /// CanCancel returns true for these keys, and also for the base class's always-cancel keys,
        /// because this list is non-null.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "DisappearingAssetPage",
            "TransformToWindowedModeCommand",
        };

        #region Overrides of BasePlayerEvent<string>

        protected override async Task PlayerEventActionAsync()
        {
            // Parameter is the string passed to the generic ExecutePlayerEventAsync overload; it
            // is sent as the event value and may be null.
            analiticsService.SendEvent("Player-exitfullscreen", "button press", this.Parameter);
            this.screenService.RevertDefaultUiVisibility();

            var setTransformationTask = this.playerContainer.SetTransformAsync("Window");
            // Resumes when the transform finishes or the token is cancelled; cancellation only
            // ends the wait and leaves the transform running.
            await this.WaitForActionAsync(setTransformationTask);
        }

        #endregion
    }
}
