/*
 * Helpers that a value converter calls with its parameter to decide whether to act on the value.
 * Both return true when the parameter gives no instruction.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Extensions
{
    /// <summary>
    /// Extensions for xamarin value converters.
    /// You can use the extensions in the <see cref="IValueConverter"/> like this:
    /// 
    ///  if (!converter.CheckTextCase(parameter))
    ///  {
    ///      return value;
    ///  }
    ///
    /// </summary>
    public static class ConverterExtensions
    {
        public static bool CheckPlatform(this IValueConverter converter, object parameter)
        {
            if (parameter == null)
            {
                return true;
            }

            // This starts as true, so the method also returns true on platforms other than Android
            // and iOS, and for parameters that are neither OnPlatform<bool> nor bool.
            bool skip = true;
            var onPlatform = parameter as OnPlatform<bool>;
            if (onPlatform != null)
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    skip = onPlatform.Android;
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    skip = onPlatform.iOS;
                }
            }
            else if (parameter is bool)
            {
                skip = (bool)parameter;
            }

            return skip;
        }

        public static bool CheckTextCase(this IValueConverter converter, object parameter)
        {
            var binding = parameter as Binding;
            if (binding == null)
            {
                return true;
            }

            // Reads the bool property named by the binding's Path from its Source through
            // reflection. With a null Source or an empty Path the result is false.
            return GetPropertyValue<bool>(binding.Source, binding.Path);
        }

        private static T GetPropertyValue<T>(object propertyObject, string propertyName)
        {
            if (propertyObject == null || string.IsNullOrEmpty(propertyName))
            {
                return default(T);
            }

            // Path is used as a single property name on the runtime type, not as a dotted path.
            return (T)propertyObject.GetType().GetProperty(propertyName).GetValue(propertyObject, null);
        }
    }
}
