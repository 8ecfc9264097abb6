using Android.Text;
using Dordenor.Sdk.Abstractions.Helpers;
using System.Collections.Generic;

namespace Dordenor.Sdk.Lib.Droid.Infrastructure
{
    /// <summary>
    /// Translates the library's KeyboardType values into Android InputTypes flags for text fields.
    /// Password variants combine the class flag with the matching password variation flag, so the
    /// field hides what is typed.
    /// </summary>
    public static class DroidKeyboardHelper
    {
        static Dictionary<KeyboardType, InputTypes> Map;

        static DroidKeyboardHelper()
        {
            Map = new Dictionary<KeyboardType, InputTypes>()
            {
                { KeyboardType.Default, InputTypes.ClassText },
                { KeyboardType.Password, InputTypes.ClassText | InputTypes.TextVariationPassword },
                { KeyboardType.Numeric, InputTypes.ClassNumber },
                { KeyboardType.NumericPassword, InputTypes.ClassNumber | InputTypes.NumberVariationPassword }
            };
        }

        public static InputTypes GetKeyboardInfo(KeyboardType keyboardType)
        {
            // An unmapped KeyboardType leaves inputType at the zero value of InputTypes, which is
            // returned with no error.
            Map.TryGetValue(keyboardType, out InputTypes inputType);
            return inputType;
        }
    }
}
