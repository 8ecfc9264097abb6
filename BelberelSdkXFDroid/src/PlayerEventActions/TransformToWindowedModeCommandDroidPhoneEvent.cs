/*
 * Returns the player to windowed mode on a phone. The action locks portrait and waits on a
 * TaskCompletionSource. The orientation handler completes that source after detaching itself,
 * restoring default UI visibility and running the Window transform alongside a 2000 ms delay.
 * Sensor orientation is released only after that.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Droid.PlayerEventActions
{
    public class TransformToWindowedModeCommandDroidPhoneEvent : BasePlayerEvent
    {
        public TransformToWindowedModeCommandDroidPhoneEvent(IScreenService screenService,
            IPlayerContainer playerContainer)
        {
            this.screenService = screenService;
            this.playerContainer = playerContainer;
        }

        private readonly IScreenService screenService;
        private readonly IPlayerContainer playerContainer;
        private TaskCompletionSource<bool> taskSource;

        protected override IEnumerable<string> CantInvokeAfter => new[] {"WindowFocusChanged"};

        /// <summary>
        /// These four names include both other transform commands and the back button, matched as
        /// exact strings.
        /// </summary>
        protected override IEnumerable<string> CanCancelEnumerable => new[]
        {
            "DisappearingAssetPage", "TransformToFullscreenCommand",
            "OnBackButtonPressed", "TransformToFloatingCommand"
        };

        protected override async Task PlayerEventActionAsync()
        {
            taskSource = new TaskCompletionSource<bool>();
            // Registered before the portrait request so the orientation change it triggers is
            // caught.
            screenService.OnOrientationChanged += OnOrientationChange;

            screenService.SetOrientationPortrait();

            await taskSource.Task;
        }

        private async void OnOrientationChange(object sender, PageOrientationEventArgs pageOrientationEventArgs)
        {
            // Removing the handler first limits the transform to a single run per action.
            screenService.OnOrientationChanged -= OnOrientationChange;

            screenService.RevertDefaultUiVisibility();
            // This action uses "Window", while the other actions pass "Fullscreen" and "Floating";
            // each string must match a state the container accepts.
            var transformContainerTask = playerContainer.SetTransformAsync("Window");

            await WaitForActionAsync(transformContainerTask, Task.Delay(2000));

            // Completing the source ends PlayerEventActionAsync; the sensor is unlocked after
            // that.
            taskSource.TrySetResult(true);
            screenService.SetOrientationSensor();
        }
    }
}
