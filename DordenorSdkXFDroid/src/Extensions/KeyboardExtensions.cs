/*
 * Maps a Forms keyboard to the Android input type.
 */
using Android.Text;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Droid.Extensions
{
    public static class KeyboardExtensions
    {
        public static InputTypes ToNative(this Keyboard keyboard)
        {
            if (keyboard == Keyboard.Email)
            {
                return InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            }

            if (keyboard == Keyboard.Numeric)
            {
                return InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
            }

            if (keyboard == Keyboard.Telephone)
            {
                return InputTypes.ClassPhone;
            }

            if (keyboard == Keyboard.Url)
            {
                return InputTypes.ClassText | InputTypes.TextVariationUri;
            }

            return InputTypes.ClassText;
        }
    }
}
