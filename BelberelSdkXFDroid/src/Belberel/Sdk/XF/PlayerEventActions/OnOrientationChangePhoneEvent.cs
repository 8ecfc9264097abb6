/*
 * Reapplies the screen orientation when this player event runs. While StateManager reports
 * sleeping it does nothing. With auto-rotation on it hands orientation back to the sensor.
 * Otherwise it keeps the current landscape as a sensor-driven landscape lock, or locks to
 * portrait.
 */
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Infrastructure;
using Belberel.Sdk.XF.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Belberel.Sdk.XF.PlayerEventActions
{
    public class OnOrientationChangePhoneEvent : BasePlayerEvent
    {
        private readonly IScreenService screenService;

        public OnOrientationChangePhoneEvent(IScreenService screenService)
        {
            this.screenService = screenService;
        }

        protected override async Task PlayerEventActionAsync()
        {
            if (StateManager.IsSleeping)
            {
                return;
            }

            await Task.FromResult(0);

            if (screenService.IsAutoRotationEnabled)
            {
                screenService.SetOrientationSensor();
            }
            else
            {
                // Any orientation other than Landscape falls to the portrait lock, not only
                // Portrait itself.
                if (screenService.GetOrientation() == PageOrientation.Landscape)
                {
                    screenService.SetOrientationSensorLandscape();
                }
                else
                {
                    screenService.SetOrientationPortrait();
                }
            }
        }

        protected override IEnumerable<string> CanCancelEnumerable
        {
            get
            {
                return new[] { "OnBackButtonPressed", "DisappearingAssetPage" };
            }
        }
    }
}
