/*
 * Moves the player into fullscreen on a phone. The action requests sensor landscape and waits
 * until its orientation handler completes a TaskCompletionSource. The handler enters fullscreen
 * mode and starts the Fullscreen transform, then waits on it alongside a 2000 ms delay. Only then
 * does it complete the action and free the orientation sensor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Helpers;
using Dordenor.Sdk.Abstractions.Services;

namespace Belberel.Sdk.XF.Droid.PlayerEventActions
{
    public class TransformToFullscreenCommandDroidPhoneEvent : BasePlayerEvent
    {
        public TransformToFullscreenCommandDroidPhoneEvent(IPlayerContainer playerContainer,
            IScreenService screenService)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;
        private TaskCompletionSource<bool> taskSource;

        protected override IEnumerable<string> CanCancelEnumerable =>
            new[] {"TransformToWindowedModeCommand", "OnBackButtonPressed", "DisappearingAssetPage"};

        protected override async Task PlayerEventActionAsync()
        {
            taskSource = new TaskCompletionSource<bool>();
            // Subscribed before the landscape request so the change event that request causes
            // reaches the handler.
            screenService.OnOrientationChanged += OnOrientationChange;
            screenService.SetOrientationSensorLandscape();

            await taskSource.Task;
        }

        private async void OnOrientationChange(object sender,
            PageOrientationEventArgs pageOrientationEventArgs)
        {
            // Detached on the first event so later rotations do not transform the container again.
            screenService.OnOrientationChanged -= OnOrientationChange;
            screenService.EnterFullscreenMode();

            Task transformContainer = playerContainer.SetTransformAsync("Fullscreen");

            // The landscape lock stays in place until this wait on the transform and the 2000 ms
            // delay returns.
            await WaitForActionAsync(transformContainer, Task.Delay(2000));

            // The action completes first; the sensor orientation is released only afterwards.
            taskSource.TrySetResult(true);
            screenService.SetOrientationSensor();
        }
    }
}
