/*
 * Shows a fallback text, taken from the converter parameter, when the bound string is null, empty
 * or only whitespace.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class EmptyLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var value_str = value as string;
            var value2_str = parameter as string;

            // For example, "  " with parameter "N/A" gives "N/A"; a non-string parameter gives
            // null.
            if (!string.IsNullOrWhiteSpace(value_str))
            {
                return value_str;
            }

            return value2_str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
