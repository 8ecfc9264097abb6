/*
 * Holds one bindable flag on a label, defaulting to true in two-way mode; its setter skips equal
 * values, then stores through SetValue and notifies under the name UseSystemFontAndColor.
 */
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
    public class HtmlLabel : Label
    {
        public static readonly BindableProperty UseSystemFontAndColorProperty = BindableProperty.Create(
            nameof(UseSystemFontAndColor), typeof(bool), typeof(HtmlLabel), true, BindingMode.TwoWay);

        public bool UseSystemFontAndColor
        {
            get => (bool) GetValue(UseSystemFontAndColorProperty);
            set
            {
                if (Equals(UseSystemFontAndColor, value))
                    return;

                SetValue(UseSystemFontAndColorProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
