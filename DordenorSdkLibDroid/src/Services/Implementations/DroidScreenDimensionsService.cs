/*
 * Reports screen height and width in pixels and in density-independent units, fixed to one
 * orientation whatever the current rotation. On phones the longer side is the height and the
 * shorter the width, giving portrait values. On other idioms the shorter side is the height and
 * the longer the width, giving landscape values. All four methods read DisplayMetrics from the
 * application context on each call.
 */
using Android.App;
using Android.OS;
using Dordenor.Sdk.Abstractions.Services;
using Plugin.CurrentActivity;
using Xamarin.Essentials;
using Android.Util;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidScreenDimensionsService : IScreenDimensionsService
    {
        /// <summary>
        /// Phone example: 1080 x 1920 px at density 3.0 in either rotation gives 1920 / 3 = 640; a
        /// tablet of 1600 x 2560 at density 2.0 gives 1600 / 2 = 800.
        /// </summary>
        public double GetScreenHeightDIu()
        {
            double heightDeviceIndependentUnits;
            double heightPixels = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double widthPixels = Application.Context.Resources.DisplayMetrics.WidthPixels;

            // Idiom comes from Xamarin.Essentials, and only Phone takes the portrait branch, so
            // every other idiom, unknown included, gets landscape values; equal sides give the
            // same result either way.
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (heightPixels < widthPixels)
                {
                    heightDeviceIndependentUnits = widthPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    heightDeviceIndependentUnits = heightPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            else
            {
                if (heightPixels > widthPixels)
                {
                    heightDeviceIndependentUnits = widthPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    heightDeviceIndependentUnits = heightPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            return heightDeviceIndependentUnits;
        }

        /// <summary>
        /// Mirror of the height method: the same phone gives 1080 / 3 = 360 and the same tablet
        /// 2560 / 2 = 1280.
        /// </summary>
        public double GetScreenWidthDIu()
        {
            double widthDeviceIndependentUnits;
            double heightPixels = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double widthPixels = Application.Context.Resources.DisplayMetrics.WidthPixels;

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (heightPixels < widthPixels)
                {
                    widthDeviceIndependentUnits = heightPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    widthDeviceIndependentUnits = widthPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            else
            {
                if (heightPixels > widthPixels)
                {
                    widthDeviceIndependentUnits = heightPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
                else
                {
                    widthDeviceIndependentUnits = widthPixels / Application.Context.Resources.DisplayMetrics.Density;
                }
            }
            return widthDeviceIndependentUnits;
        }

        /// <summary>
        /// Same rule without dividing by density: the longer pixel side on phones, the shorter
        /// elsewhere.
        /// </summary>
        public double GetScreenHeightPx()
        {
            double heightPixels = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double widthPixels = Application.Context.Resources.DisplayMetrics.WidthPixels;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (heightPixels < widthPixels)
                {
                    heightPixels = widthPixels;
                }
            }
            else
            {
                if (heightPixels > widthPixels)
                {
                    heightPixels = widthPixels;
                }
            }
            return heightPixels;
        }

        /// <summary>
        /// Returns the shorter pixel side on phones and the longer on other idioms.
        /// </summary>
        public double GetScreenWidthPx()
        {
            double heightPixels = Application.Context.Resources.DisplayMetrics.HeightPixels;
            double widthPixels = Application.Context.Resources.DisplayMetrics.WidthPixels;
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                if (heightPixels < widthPixels)
                {
                    widthPixels = heightPixels;
                }
            }
            else
            {
                if (heightPixels > widthPixels)
                {
                    widthPixels = heightPixels;
                }
            }
            return widthPixels;
        }
    }
}
