/*
 * Upper-cases bound text using the current culture when CheckTextCase accepts the parameter;
 * otherwise the text is returned unchanged. A non-string value comes back as null.
 */
using Dordenor.Sdk.XF.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class ToUpperCaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textValue = value as string;

            // Empty or null text is returned as is, and CheckTextCase is not called for it.
            if (!string.IsNullOrEmpty(textValue) &&
                this.CheckTextCase(parameter))
            {
                textValue = textValue.ToUpper();
            }

            return textValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
