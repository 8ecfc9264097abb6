/*
 * Reports screen and view sizes in density-independent units for the player. One method passes
 * through the dimensions from the screen dimensions manager. Another reads the display's real
 * pixel size and subtracts the notch height. The third converts a view's native on-screen position
 * into units measured from below the status bar.
 */
using Android.App;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Belberel.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Droid;
using Dordenor.Sdk.XF.Droid.Controls;
using Dordenor.Sdk.Lib.Droid.Utils;
using Belberel.Sdk.XF.Services;
using Xamarin.Forms;
using View = Xamarin.Forms.View;

namespace Belberel.Sdk.XF.Droid.Services.Implementations
{
    public class DeviceMeasurementsProvider : IDeviceXFMeasurementsProvider
    {
        public DeviceMeasurementsProvider(
            IScreenDimensionsManager screenDimensionsManager,
            IStatusBarService statusBarService)
        {
            this.screenDimensionsManager = screenDimensionsManager;
            this.statusBarService = statusBarService;
        }

        private readonly IScreenDimensionsManager screenDimensionsManager;
        private readonly IStatusBarService statusBarService;

        public PlayerMeasurements GetDeviceMeasurements()
        {
            var measurements = new PlayerMeasurements()
            {
                Width = (double) screenDimensionsManager.ScreenWidthDIu,
                Height = (double) screenDimensionsManager.ScreenHeightDIu
            };
            return measurements;
        }

        public PlayerMeasurements GetRealDeviceMeasurements()
        {
            // Forms.Context has to be an Activity here; otherwise the cast throws
            // InvalidCastException.
            var activity = (Activity) Forms.Context;
            // Element 1 of the notch size is subtracted from the pixel height below.
            var height = NotchUtil.GetNotchSize(activity)[1];
            var display = activity.WindowManager.DefaultDisplay;
            var screenSize = new DisplayMetrics();
            // Real metrics give the size of the whole display, not just the app window.
            display.GetRealMetrics(screenSize);

            // Pixels are divided by density to get dp. For example, 1080 x 2340 px with an 80 px
            // notch at density 2.75 gives a Width of about 392.7 and a Height of (2340 - 80) /
            // 2.75, about 821.8.
            var measurements = new PlayerMeasurements()
            {
                DeviceHasNotch = NotchUtil.HasNotchInScreen(activity),
                Width = (double) (screenSize.WidthPixels / Android.Content.Res.Resources.System.DisplayMetrics.Density),
                Height = (double) ((screenSize.HeightPixels - height) / Android.Content.Res.Resources.System.DisplayMetrics.Density),
            };
            return measurements;
        }

        public PlayerMeasurements GetContainerMeasurements(View container)
        {
            // The native position is in pixels, while container.Height and Width are already in
            // Forms units and are used as they are.
            var topOffset = container.GetNativeScreenPosition();
            var statusBarHeight = (double) statusBarService.GetStatusBarHeightInPixels();

            // Top is measured from the status bar's lower edge. For example, a view at 300 px with
            // a 72 px status bar at density 3 gives (300 - 72) / 3 = 76.
            var measurements = new PlayerMeasurements()
            {
                Left = topOffset.X / Android.Content.Res.Resources.System.DisplayMetrics.Density,
                Top = (topOffset.Y - statusBarHeight) / Android.Content.Res.Resources.System.DisplayMetrics.Density,
                Height = container.Height,
                Width = container.Width
            };
            return measurements;
        }
    }
}
