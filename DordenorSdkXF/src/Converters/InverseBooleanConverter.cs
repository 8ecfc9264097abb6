/*
 * Negates a boolean in both directions, so it can sit on a two-way binding: true becomes false and
 * false becomes true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        bool Invert(object value, Type targetType)
        {
            // Only an exact bool target type passes, so even a bool? target throws. The value
            // itself must also be a bool for the cast.
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            return !(bool)value;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, targetType);
        }
    }
}
