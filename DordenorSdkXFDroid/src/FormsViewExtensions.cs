/*
 * Screen position, in pixels, of the native view that renders a Forms view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Dordenor.Sdk.XF.Droid
{
    public static class FormsViewExtensions
    {
        public static Point GetNativeScreenPosition(this View view)
        {
            var nativeView = Platform.GetRenderer(view)?.View;
            if (nativeView == null)
            {
                return Point.Zero;
            }

            var location = new int[2];
            nativeView.GetLocationOnScreen(location);
            return new Point(location[0], location[1]);
        }
    }
}
