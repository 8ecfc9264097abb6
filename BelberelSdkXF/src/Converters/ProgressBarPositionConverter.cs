/*
 * Turns a progress fraction into proportional AbsoluteLayout bounds for a progress bar: the bar
 * starts at the left edge, is as wide as the progress (clamped to 0..1) and fills the height.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Converters
{
    public class ProgressBarPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var progress = value == null ? 0d : System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return new Rectangle(0, 0, Math.Max(0d, Math.Min(1d, progress)), 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
