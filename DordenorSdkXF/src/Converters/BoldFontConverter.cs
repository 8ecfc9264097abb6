/*
 * Maps a boolean to FontAttributes.Bold when true and FontAttributes.None when false; only this
 * direction is supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class BoldFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fontAttributes = FontAttributes.None;

            // The value must be a bool; null or any other type fails this cast with an exception.
            if ((bool)value)
            {
                fontAttributes = FontAttributes.Bold;
            }

            return fontAttributes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
