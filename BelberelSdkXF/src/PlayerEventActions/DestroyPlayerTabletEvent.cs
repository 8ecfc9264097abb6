/*
 * Destroys the player on a tablet. Like the phone handler, it resets the Container measurements
 * when the last and current page models are equal and adds a player.stop breadcrumb. It then runs
 * the destroy, the DestroyPlayerScope action and the screen reset on the main thread, but leaves
 * orientation unchanged. The method awaits a semaphore that the main-thread work releases at its
 * end.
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
    /// Classa pre handlenie udalosti ktoru zavolame pri DestroyPlayerTablet,
    /// </summary>
    public class DestroyPlayerTabletEvent : BasePlayerEvent
    {
        private readonly IActionProvider actionProvider;
        private readonly IPlayerController playerController;
        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerMeasurementsProvider playerMeasurementsProvider;
        private readonly IScreenService screenService;
        private readonly ISentryClient sentryClient;

        public DestroyPlayerTabletEvent(IActionProvider actionProvider,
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

            // The count starts at 0, so the wait below blocks until Release. The semaphore is
            // disposed only after the wait has returned.
            using (var mainThreadSemaphore = new SemaphoreSlim(0))
            {
                // The posted lambda runs on the UI thread, and its awaits of DestroyAsync and
                // InvokeAsync keep the steps in order there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await playerController.DestroyAsync();
                    await actionProvider.InvokeAsync("DestroyPlayerScope");
                    screenService.KeepScreenOn(false);
                    screenService.RevertDefaultUiVisibility();
                    mainThreadSemaphore.Release();
                });

                // The wait is awaited rather than blocked on, so this also works when called from
                // the main thread, which must stay free to run the lambda.
                await mainThreadSemaphore.WaitAsync();
            }
        }
    }
}
