/*
 * Turns the phone player into a floating player after a swipe. It forces portrait orientation and
 * restores the default UI, then starts the floating transform and a back navigation together. It
 * waits for both to finish or for cancellation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.XF.Services;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;

    public class SwipeToFloatingCommandPhoneEvent : BasePlayerEvent
    {
        #region Constructors
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        private readonly INavigationService navigationService;

        public SwipeToFloatingCommandPhoneEvent(INavigationService navigationService, IScreenService screenService, IPlayerContainer playerContainer)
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
            // Orientation and UI visibility are set before either task starts.
            this.screenService.SetOrientationPortrait();
            this.screenService.RevertDefaultUiVisibility();

            var transformationToFloatingTask = this.playerContainer.SetTransformAsync("Floating");
            // Back navigation leaves the current page while the player turns floating; the two
            // tasks are started without awaiting.
            var goBackTask = this.navigationService.GoBackAsync();

            // Resumes when both tasks finish or on cancellation, whichever happens first.
            await WaitForActionAsync(transformationToFloatingTask, goBackTask);
        }

        #endregion

    }
}
