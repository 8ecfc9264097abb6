/*
 * Lower-cases bound text using the current culture when CheckPlatform accepts the parameter;
 * otherwise the text is returned unchanged.
 */
using Dordenor.Sdk.XF.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class ToLowerCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null here and is returned as null.
            var textValue = value as string;

            if (!string.IsNullOrEmpty(textValue) &&
                this.CheckPlatform(parameter))
            {
                textValue = textValue.ToLower();
            }

            return textValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
