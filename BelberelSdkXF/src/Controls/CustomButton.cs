/*
 * Button whose look comes from a named platform style; an empty ButtonStyle means "Default".
 */
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Controls
{
    public class CustomButton : Button
    {
        public static readonly BindableProperty ButtonStyleProperty =
            BindableProperty.Create(nameof(ButtonStyle), typeof(string), typeof(CustomButton), null);

        public string ButtonStyle
        {
            get => (string)GetValue(ButtonStyleProperty);
            set => SetValue(ButtonStyleProperty, value);
        }
    }
}
