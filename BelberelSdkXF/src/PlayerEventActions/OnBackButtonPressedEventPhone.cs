/*
 * Handles the back button on a phone. It sends an analytics event carrying the string parameter,
 * sets the screen to portrait with default UI visibility and animates the player into the Window
 * layout. Once the wait ends, it switches orientation back to the sensor.
 */
using Belberel.Sdk.XF.Infrastructure;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    /// <summary>
    /// Classa pre handlenie udalosti ktoru zavolame pri onBackButtonPressed.
    /// </summary>
    public class OnBackButtonPressedEventPhone : BasePlayerEvent<string>
    {
        private readonly IAnaliticsService analiticsService;
        private readonly IPlayerContainer playerContainer;
        private readonly IScreenService screenService;

        public OnBackButtonPressedEventPhone(IAnaliticsService analiticsService,
                                        IPlayerContainer playerContainer,
                                        IScreenService screenService)
        {
            this.analiticsService = analiticsService;
            this.playerContainer = playerContainer;
            this.screenService = screenService;
        }

        protected override IEnumerable<string> CanCancelEnumerable => new[] { "DisappearingAssetPage", "TransformToWindowedModeCommand" };

        protected override async Task PlayerEventActionAsync()
        {
            // Parameter is the string argument of BasePlayerEvent<string>, sent as the event's
            // third value.
            analiticsService.SendEvent("Player-exitfullscreen", "button press", this.Parameter);
            screenService.SetOrientationPortrait();
            screenService.RevertDefaultUiVisibility();
            Task animationTask = playerContainer.SetTransformAsync("Window");
            // WaitForActionAsync receives the animation and a 2000 ms delay task; sensor
            // orientation is set only after it returns.
            await WaitForActionAsync(animationTask, Task.Delay(2000));

            screenService.SetOrientationSensor();
        }
    }
}
