/*
 * Resumes the player on a phone when an incoming call ends. The cap service's resume result
 * chooses the path: if the sleep ping time was exceeded, the controller's async recovery runs;
 * otherwise it is a plain resume. A call-end breadcrumb follows. If the container is still in
 * fullscreen, the screen is forced into fullscreen UI and locked to landscape for up to two
 * seconds before orientation goes back to the sensor.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Controllers;
    using Abstractions.Infrastructure;
    using Dordenor.Sdk.Abstractions.Services;
    using Infrastructure;
    using Abstractions.Services;
    using Dordenor.Sdk.Portable.Services;
    using Dordenor.Sdk.Portable.Sentry.Data;

    public class OnIncommingCallEndPhoneEvent : BasePlayerEvent
    {
        #region Fields
        private readonly ICapService capService;
        private readonly IPlayerContainer playerContainer;
        private readonly IPlayerController playerController;
        private readonly IScreenService screenService;
        private readonly ISentryClient sentryClient;
        #endregion

        #region Constructors
        public OnIncommingCallEndPhoneEvent(ICapService capService, IPlayerContainer playerContainer, IPlayerController playerController, IScreenService screenService, ISentryClient sentryClient)
        {
            this.capService = capService;
            this.playerContainer = playerContainer;
            this.playerController = playerController;
            this.screenService = screenService;
            this.sentryClient = sentryClient;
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

        /// <summary>
        /// CanInvokeAfter returns false for these keys.
        /// </summary>
        protected override IEnumerable<string> CantInvokeAfter => new[]
        {
             "AppearingAssetPage",
             "OnAppResumed",
        };

        #region Overrides of BasePlayerEvent
        protected override async Task PlayerEventActionAsync()
        {
            // HandleResumeAsync must complete first, because its result decides which resume path
            // runs.
            var handleResumeResult = await this.capService.HandleResumeAsync();
            if (handleResumeResult.IsCapAppSleepPingTimeExceeded)
            {
                await this.playerController.OnCapAppSleepingPingTimeExceededAsync();
            }
            else
            {
                this.playerController.OnResume();
            }

            this.sentryClient.AddTrail(new Breadcrumb("player.oncallend"));

            // This is a plain string comparison; any other state skips the fullscreen and
            // orientation steps entirely.
            if (this.playerContainer.CurrentPlayerState == "Fullscreen")
            {
                // Phone UI visibilty and orientation switching (https://github.com/xamarin/Xamarin.Forms/issues/6634)
                this.screenService.EnterFullscreenMode();
                this.screenService.SetOrientationSensorLandscape();
                // Holds landscape for up to 2000 ms; cancellation shortens the hold, and the
                // sensor is re-enabled either way.
                await WaitForActionAsync(Task.Delay(2000));
                this.screenService.SetOrientationSensor();
            }
        }

        #endregion
    }
}
