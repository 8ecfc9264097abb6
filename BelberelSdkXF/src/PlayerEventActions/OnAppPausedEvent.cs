/*
 * Handles the app going to the background. If chromecastService takes the pause, nothing else
 * happens. Otherwise the player is put to sleep and capService's sleep handling is awaited.
 */
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri OnAppPaused,
    /// </summary>
    public class OnAppPausedEvent : BasePlayerEvent
    {
        private readonly IPlayerController playerController;
        private readonly ICapService capService;
        private readonly IChromecastService chromecastService;

        public OnAppPausedEvent(IPlayerController playerController, 
            ICapService capService,
            IChromecastService chromecastService)
        {
            this.playerController = playerController;
            this.capService = capService;
            this.chromecastService = chromecastService;
        }

        /// <summary>
        /// CantInvokeAfter names both DisappearingAssetPage and AppearingAssetPage for the base
        /// class.
        /// </summary>
        protected override IEnumerable<string> CantInvokeAfter => new[] { "DisappearingAssetPage", "AppearingAssetPage" };

        protected override async Task PlayerEventActionAsync()
        {
            // A true result ends the handler, so neither OnSleep nor HandleSleepAsync runs.
            if (chromecastService.HandleOnAppPaused())
            {
                return;
            }

            playerController.OnSleep();
            await capService.HandleSleepAsync();
        }
    }
}
