/*
 * Handles the app returning to the foreground on a tablet. chromecastService may take the event
 * first. Otherwise capService's resume result decides between a plain resume and the sleep
 * ping-time path.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri OnAppResumedTabletEvent,
    /// </summary>
    public class OnAppResumedTabletEvent : BasePlayerEvent
    {
        private readonly IPlayerController playerController;
        private readonly ICapService capService;
        private readonly IChromecastService chromecastService;

        public OnAppResumedTabletEvent(IPlayerController playerController, 
            ICapService capService,
            IChromecastService chromecastService)
        {
            this.playerController = playerController;
            this.capService = capService;
            this.chromecastService = chromecastService;
        }

        /// <summary>
        /// Only AppearingAssetPage is listed in CantInvokeAfter, unlike the pause handler, which
        /// also lists DisappearingAssetPage.
        /// </summary>
        protected override IEnumerable<string> CantInvokeAfter => new[] { "AppearingAssetPage" };

        protected override async Task PlayerEventActionAsync()
        {
            if (chromecastService.HandleOnAppResumed())
            {
                return;
            }

            var onSleepManager = await capService.HandleResumeAsync();

            // Exactly one player call runs: OnCapAppSleepingPingTimeExceededAsync when the manager
            // reports the ping time exceeded, otherwise OnResume.
            if (onSleepManager.IsCapAppSleepPingTimeExceeded)
            {
                await playerController.OnCapAppSleepingPingTimeExceededAsync();
                return;
            }

            playerController.OnResume();
        }
    }
}
