/*
 * Destroys the player on a phone and tears down its scope. It first does the same conditional
 * measurement reset and breadcrumb as the close handlers. The destroy, the DestroyPlayerScope
 * action and the screen reset (portrait, keep-screen-on off, default UI visibility) are then
 * posted to the main thread. The method waits on a semaphore, so it completes only after that work
 * ends.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri DestroyPlayerPhone,
    /// </summary>
    public class DestroyPlayerPhoneEvent : BasePlayerEvent
    {
        private readonly IActionProvider actionProvider;
        private readonly IPlayerController playerController;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        private readonly ISentryClient sentryClient;

        public DestroyPlayerPhoneEvent(IActionProvider actionProvider,
            IPlayerController playerController,
            IPlayerManagerServiceXf playerManagerService,
            IPlayerMeasurementsProvider playerMeasurementsProvider,
            IScreenService screenService,
            ISentryClient sentryClient)
        {
            this.actionProvider = actionProvider;
            this.playerController = playerController;
            this.playerManagerService = playerManagerService;
            this.playerMeasurementsProvider = playerMeasurementsProvider;
            this.screenService = screenService;
            this.sentryClient = sentryClient;
        }

        protected override async Task PlayerEventActionAsync()
        {
            if (playerManagerService.LastPageModel != null &&
                playerManagerService.CurrentPageModel != null &&
                playerManagerService.LastPageModel.Equals(playerManagerService.CurrentPageModel))
            {
                playerMeasurementsProvider.ResetContainerMeasurements("Container");
            }

            sentryClient.AddTrail(new Breadcrumb("player.stop"));

            // A starting count of 0 means WaitAsync below cannot finish until the main-thread
            // lambda calls Release.
            using (var mainThreadSemaphore = new SemaphoreSlim(0))
            {
                // BeginInvokeOnMainThread returns at once and the lambda runs later on the UI
                // thread; without the semaphore, this method would return before the player is
                // destroyed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await playerController.DestroyAsync();
                    await actionProvider.InvokeAsync("DestroyPlayerScope");
                    screenService.SetOrientationPortrait();
                    screenService.KeepScreenOn(false);
                    screenService.RevertDefaultUiVisibility();
                    // Release is the lambda's last step, so the waiter resumes only after every
                    // screen call has run.
                    mainThreadSemaphore.Release();
                });

                // The using block disposes the semaphore only after this wait returns, which is
                // after Release.
                await mainThreadSemaphore.WaitAsync();
            }
        }
    }
}
