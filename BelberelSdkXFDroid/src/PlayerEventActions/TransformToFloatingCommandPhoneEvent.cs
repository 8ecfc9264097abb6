/*
 * Moves the player into floating mode on a phone. The action requests portrait orientation and
 * then waits on a TaskCompletionSource. The orientation-change handler unsubscribes itself and
 * restores default UI visibility. It then starts the Floating transform and a back navigation
 * together and completes the source, which lets PlayerEventActionAsync finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Infrastructure;

namespace Belberel.Sdk.XF.Droid.PlayerEventActions
{
    public class TransformToFloatingCommandPhoneEvent : BasePlayerEvent
    {
        public TransformToFloatingCommandPhoneEvent(INavigationService navigationService,
            IScreenService screenService,
            IPlayerContainer playerContainer)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
            this.navigationService = navigationService;
        }

        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        private readonly INavigationService navigationService;
        /// <summary>
        /// Created anew on each run and completed only by OnOrientationChanged; the action's task
        /// cannot finish before that handler has run.
        /// </summary>
        private TaskCompletionSource<bool> taskSource;

        protected override IEnumerable<string> CantInvokeAfter
            => new[] {"DisappearingAssetPage", "WindowFocusChanged"};

        protected override IEnumerable<string> CanCancelEnumerable
            => new[] {"AppearingAssetPage", "OnFloatingPlayerClick"};

        protected override async Task PlayerEventActionAsync()
        {
            taskSource = new TaskCompletionSource<bool>();
            // The handler is subscribed before portrait is requested, so the change event raised
            // by the request reaches it; the action waits until such an event arrives.
            screenService.OnOrientationChanged += OnOrientationChanged;
            screenService.SetOrientationPortrait();

            await taskSource.Task;
        }

        private async void OnOrientationChanged(object sender,
            PageOrientationEventArgs pageOrientationEventArgs)
        {
            // Detaching first means the handler runs once per action, even if further orientation
            // events follow.
            screenService.OnOrientationChanged -= OnOrientationChanged;

            screenService.SetOrientationPortrait();
            screenService.RevertDefaultUiVisibility();

            // The container transform and the back navigation both start before either is awaited,
            // so they run at the same time.
            Task transformContainer = playerContainer.SetTransformAsync("Floating");
            var goBackTask = navigationService.GoBackAsync();


            await WaitForActionAsync(transformContainer, goBackTask);

            // TrySetResult does not throw if the source is already complete.
            taskSource.TrySetResult(true);
        }
    }
}
