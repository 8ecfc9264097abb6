/*
 * Progress bar with a bar thickness; the platform renderer scales the native bar by ProgressHeight.
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Controls
{
    public class BelberelProgressbar : ProgressBar
    {
        public static readonly BindableProperty ProgressHeightProperty =
            BindableProperty.Create(nameof(ProgressHeight), typeof(float), typeof(BelberelProgressbar), 1f);

        public float ProgressHeight
        {
            get => (float)GetValue(ProgressHeightProperty);
            set => SetValue(ProgressHeightProperty, value);
        }
    }
}
