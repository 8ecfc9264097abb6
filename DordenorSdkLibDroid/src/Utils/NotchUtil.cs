/*
 * Queries a vendor notch helper class by reflection; on devices without that class each call
 * returns a default instead of throwing.
 */
using System;
using Android.Content;
using Java.Lang;

namespace Dordenor.Sdk.Lib.Droid.Utils
{
    public class NotchUtil
    {
        /// <summary>
        /// Invokes the helper's hasNotchInScreen; any Java or .NET exception, including a class not
        /// found on the device, yields false.
        /// </summary>
        public static bool HasNotchInScreen(Context context)
        {
            bool hasNotchInScreen = false;
            try
            {
                var cls = context.ClassLoader.LoadClass("com.huawei.android.util.HwNotchSizeUtil");
                hasNotchInScreen = (bool)cls
                    .GetMethod("hasNotchInScreen")
                    .Invoke(cls);
            }
            catch (Java.Lang.Exception)
            {
            }
            catch (System.Exception)
            {
            }
            return hasNotchInScreen;
        }

        /// <summary>
        /// Returns an array of size 2 that contains the dimensions of the notch (h*w) in a Notch device.
        /// [NOT TO BE USED IN NON-NOTCHED DEVICE]
        /// </summary>
        public static int[] GetNotchSize(Context context)
        {
            // Defaults to a two-element array of zeros, returned when the lookup or invocation
            // fails.
            int[] notchSize = new int[2];
            try
            {
                var cls = context.ClassLoader.LoadClass("com.huawei.android.util.HwNotchSizeUtil");
                // A failed cast of the returned value is caught as well, keeping the zeros.
                notchSize = (int[])cls
                    .GetMethod("getNotchSize")
                    .Invoke(cls);
            }
            catch (Java.Lang.Exception)
            {
            }
            catch (System.Exception)
            {
            }
            return notchSize;
        }
    }
}
