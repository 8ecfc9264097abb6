/*
 * Upper-cases the first character of a string for display when CheckPlatform accepts the converter
 * parameter, so "hello" becomes "Hello". Converting back is not supported.
 */
using Dordenor.Sdk.XF.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class CapitalLetterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string is returned for non-string, null or empty input, and when
            // CheckPlatform returns false.
            var result = string.Empty;
            if (value is string tempTitle &&
                !string.IsNullOrEmpty(tempTitle) &&
                this.CheckPlatform(parameter))
            {
                var charTitleArray = tempTitle.ToCharArray();
                if (charTitleArray[0] != ' ')
                {
                    charTitleArray[0] = char.ToUpper(charTitleArray[0]);
                    result = new string(charTitleArray);
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
