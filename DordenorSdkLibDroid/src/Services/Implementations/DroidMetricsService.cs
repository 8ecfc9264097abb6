/*
 * Converts dp to pixels and reads the display size and status bar height for the current device.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Plugin.CurrentActivity;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidMetricsService : IMetricsService
    {
        private Point displaySize;

        /// <summary>
        /// Rounds to the nearest pixel: 10 dp at density 2.625 is 26.25, giving 26.
        /// </summary>
        public int DpToPx(int dp, Context ctx)
        {
            float density = ctx.Resources.DisplayMetrics.Density;

            return (int)Math.Round(dp * density);
        }

        /// <summary>
        /// Reads the default display size on each call but keeps returning the same cached Point
        /// while the size is unchanged; a new Point is made only when width or height differ.
        /// </summary>
        public Point GetDisplaySize(Context context)
        {
            var windowManager = context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            var display = windowManager.DefaultDisplay;

            var point = new Point();
            display.GetSize(point);

            if (this.displaySize == null || !this.displaySize.Equals(point.X, point.Y))
            {
                var width = point.X;
                var height = point.Y;
                this.displaySize = new Point(width, height);
            }

            return this.displaySize;
        }

        /// <summary>
        /// Top edge of the window's visible frame, taken as the status bar height in pixels;
        /// requires a current activity.
        /// </summary>
        public double GetStatusBarHeightInPixels()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            using (Rect rectangle = new Rect())
            {
                activity.Window.DecorView.GetWindowVisibleDisplayFrame(rectangle);

                return rectangle.Top;
            }
        }

        public double GetStatusBarHeightInDp()
        {
            // Divides by the system density: 63 px at 2.625 gives 24 dp.
            return this.GetStatusBarHeightInPixels() / Resources.System.DisplayMetrics.Density;
        }
    }
}
