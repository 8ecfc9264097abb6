/*
 * Pauses the player when a call starts ringing. It logs a call-begin breadcrumb, puts the player
 * controller to sleep and then awaits the cap service's sleep handling.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Controllers;
    using Infrastructure;
    using Dordenor.Sdk.Portable.Sentry.Data;
    using Dordenor.Sdk.Portable.Services;
    using Abstractions.Services;

    /// <summary>
    /// No CanCancelEnumerable is declared, so CanCancel returns false for every key.
    /// </summary>
    public class OnIncommingCallRingEvent : BasePlayerEvent
    {
        #region Fields
        private readonly IPlayerController playerController;
        private readonly ISentryClient sentryClient;
        private readonly ICapService capService;
        #endregion

        #region Constructors
        public OnIncommingCallRingEvent(IPlayerController playerController, ISentryClient sentryClient, ICapService capService)
        {
            this.playerController = playerController;
            this.sentryClient = sentryClient;
            this.capService = capService;
        }

        #endregion

        /// <summary>
        /// CanInvokeAfter returns false for these keys.
        /// </summary>
        protected override IEnumerable<string> CantInvokeAfter => new[]
        {
            "DisappearingAssetPage",
            "OnAppPaused",
        };

        #region Overrides of BasePlayerEvent
        protected override async Task PlayerEventActionAsync()
        {
            // This task is already complete, so execution continues synchronously to the lines
            // below.
            await Task.FromResult(0);
            this.sentryClient.AddTrail(new Breadcrumb("player.oncallbegin"));
            // OnSleep is called before HandleSleepAsync, so the controller sleeps without waiting
            // on the cap service.
            this.playerController.OnSleep();
            await this.capService.HandleSleepAsync();
        }
        #endregion
    }

}
