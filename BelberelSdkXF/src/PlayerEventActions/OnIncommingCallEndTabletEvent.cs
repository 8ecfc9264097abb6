/*
 * Resumes the player on a tablet when an incoming call ends. The cap service's resume result picks
 * either the controller's async path for an exceeded sleep ping time or a plain resume, and a
 * call-end breadcrumb is logged afterwards. Unlike the phone variant, it does not touch fullscreen
 * or orientation.
 */
namespace Belberel.Sdk.XF.PlayerEventActions
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Abstractions.Controllers;
    using Abstractions.Infrastructure;
    using Infrastructure;
    using Abstractions.Services;
    using Dordenor.Sdk.Portable.Services;
    using Dordenor.Sdk.Portable.Sentry.Data;

    /// <summary>
    /// No CanCancelEnumerable is declared, so CanCancel returns false for every key, including the
    /// base class's always-cancel keys.
    /// </summary>
    public class OnIncommingCallEndTabletEvent : BasePlayerEvent
    {
        #region Fields

        private readonly ICapService capService;
        private readonly IPlayerController playerController;
        private readonly ISentryClient sentryClient;

        #endregion

        #region Constructors

        public OnIncommingCallEndTabletEvent(ICapService capService, IPlayerController playerController, ISentryClient sentryClient)
        {
            this.capService = capService;
            this.playerController = playerController;
            this.sentryClient = sentryClient;
        }

        #endregion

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
            // The resume result must be known before choosing between the two controller calls.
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
        }

        #endregion
    }
}
