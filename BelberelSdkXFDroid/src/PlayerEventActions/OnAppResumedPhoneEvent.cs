/*
 * Runs when the app returns to the foreground on a phone. If the Chromecast service reports that
 * it handled the resume, the action ends there. Otherwise the cap service result decides whether
 * playback resumes normally or goes through the ping-timeout path. A player that was fullscreen is
 * then put back into fullscreen, locked to landscape for a while before the orientation sensor is
 * released.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Droid.PlayerEventActions
{
    public class OnAppResumedPhoneEvent : BasePlayerEvent
    {
        public OnAppResumedPhoneEvent(
            ICapService capService,
            IPlayerController playerController,
            IPlayerContainer playerContainer,
            IScreenService screenService,
            IChromecastService chromecastService)
        {
            this.playerController = playerController;
            this.capService = capService;
            this.screenService = screenService;
            this.playerContainer = playerContainer;
            this.chromecastService = chromecastService;
        }

        private readonly IPlayerController playerController;
        private readonly ICapService capService;
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        private readonly IChromecastService chromecastService;

        /// <summary>
        /// These are plain event-name strings, so each one must exactly match the names the base
        /// class compares against.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable
            => new[] {"TransformToWindowedModeCommand", "OnBackButtonPressed", "DisappearingAssetPage"};

        protected override IEnumerable<string> CantInvokeAfter => new[] {"AppearingAssetPage"};

        protected override async Task PlayerEventActionAsync()
        {
            // When this returns true, local playback and screen state are left as they are.
            if (chromecastService.HandleOnAppResumed())
            {
                return;
            }

            // The cap service result selects exactly one of the two player calls below.
            var timeToRelease = await capService.HandleResumeAsync();
            if (timeToRelease.IsCapAppSleepPingTimeExceeded)
            {
                await playerController.OnCapAppSleepingPingTimeExceededAsync();
            }
            else
            {
                playerController.OnResume();
            }

            // Landscape is locked first, and free sensor orientation is restored only after the
            // wait, so fullscreen is re-entered in landscape.
            if (playerContainer.CurrentPlayerState == "Fullscreen")
            {
                screenService.EnterFullscreenMode();
                screenService.SetOrientationSensorLandscape();
                // The lock holds until WaitForActionAsync returns on the 2000 ms delay.
                await WaitForActionAsync(Task.Delay(2000));
                screenService.SetOrientationSensor();
            }
        }
    }
}
