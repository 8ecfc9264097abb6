/*
 * Handles the tablet asset page disappearing. The player starts its transform to the Floating
 * layout, default UI visibility is restored and the animation task goes to WaitForActionAsync.
 * Unlike the phone handler, orientation is not changed.
 */
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    public class DisappearingAssetPageTabletEvent : BasePlayerEvent
    {
        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;

        public DisappearingAssetPageTabletEvent(IPlayerContainer playerContainer, IScreenService screenService)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
        }

        /// <summary>
        /// Lists AppearingAssetPage as the only event name in CanCancelEnumerable.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[] { "AppearingAssetPage" };

        protected override async Task PlayerEventActionAsync()
        {
            Task animationTask = playerContainer.SetTransformAsync("Floating");

            screenService.RevertDefaultUiVisibility();

            await WaitForActionAsync(animationTask);
        }
    }
}
