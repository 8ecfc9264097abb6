/*
 * Handles the phone asset page disappearing. The player starts moving to the Floating layout while
 * the screen is set to portrait with default UI visibility. The running animation is then passed
 * to WaitForActionAsync.
 */
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    public class DisappearingAssetPagePhoneEvent : BasePlayerEvent
    {
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;

        public DisappearingAssetPagePhoneEvent(IPlayerContainer playerContainer, IScreenService screenService)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
        }

        protected override IEnumerable<string> CanCancelEnumerable => new[] { "AppearingAssetPage" };

        protected override async Task PlayerEventActionAsync()
        {
            // The transform is started but not awaited, so the screen calls below run while it is
            // in progress.
            Task animationTask = playerContainer.SetTransformAsync("Floating");
            screenService.SetOrientationPortrait();
            screenService.RevertDefaultUiVisibility();
            await WaitForActionAsync(animationTask);
        }
    }
}
