/*
 * Reacts to a window focus change. When the player is fullscreen and the app is not sleeping, it
 * schedules a return to fullscreen mode five seconds later on the Android looper. That delayed
 * step runs only if the container is still active at the time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;

namespace Belberel.Sdk.XF.Droid.PlayerEventActions
{
    public class WindowFocusChangedEvent : BasePlayerEvent
    {
        public WindowFocusChangedEvent(IPlayerContainer playerContainer, IScreenService screenService)
        {
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;

        protected override IEnumerable<string> CanCancelEnumerable
            => new[] {"OnAppPaused", "TransformToFloatingCommand", "TransformToWindowedModeCommand"};

        protected override async Task PlayerEventActionAsync()
        {
            // Checked now only; the delayed callback rechecks IsActive but not the player state.
            if (playerContainer.CurrentPlayerState == "Fullscreen" && !StateManager.IsSleeping)
            {
                // A parameterless Handler binds to the calling thread's looper, so this has to run
                // on a thread that has one; 5000 is milliseconds.
                new Handler().PostDelayed(() =>
                {
                    if (playerContainer?.IsActive ?? false)
                    {
                        screenService.EnterFullscreenMode();
                    }
                }, 5000);
            }

            // Nothing here needs awaiting; this keeps the method async while it completes at once.
            await Task.FromResult(0);
        }
    }
}
