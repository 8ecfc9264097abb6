/*
 * Adds server-crop parameters to a bound image URL. The parameter gives the wanted size as
 * "width,height" in pixels; without a valid size, or for an empty URL, the URL is returned as is.
 */
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Portable.Utils;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Converters
{
    public class ImageParamsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value as string;
            var size = (parameter as string)?.Split(',');

            if (string.IsNullOrWhiteSpace(url) || size?.Length != 2
                || !int.TryParse(size[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var width)
                || !int.TryParse(size[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var height))
            {
                return url;
            }

            return SizeUtil.GetUrlForServerCrop(ServerCropMethodType.FillWidth, width, height, url);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
