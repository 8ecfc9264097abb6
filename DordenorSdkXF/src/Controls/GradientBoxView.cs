/*
 * Stores a start colour, an end colour and an angle as bindable values on a box view; nothing in
 * this class reads them to draw anything. Both colours default to the default Color, and the angle
 * defaults to 90. Each CLR property reads through GetValue and writes through SetValue, so
 * bindings and direct assignments share one stored value.
 */
using Xamarin.Forms;


namespace Dordenor.Sdk.XF.Controls
{
    public class GradientBoxView : BoxView
    {
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(
            nameof(StartColor), typeof(Color), typeof(GradientBoxView), default(Color), BindingMode.TwoWay);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(
            nameof(EndColor), typeof(Color), typeof(GradientBoxView), default(Color), BindingMode.TwoWay);

        public static readonly BindableProperty AngleGradientProperty = BindableProperty.Create(
            nameof(AngleGradient), typeof(double), typeof(GradientBoxView), 90d, BindingMode.TwoWay);

        public Color StartColor
        {
            get => (Color) GetValue(StartColorProperty);
            // An equal value returns early and raises no notification; bindings call SetValue
            // directly and never pass through this check.
            set
            {
                if (Equals(StartColor, value))
                    return;

                SetValue(StartColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color EndColor
        {
            get => (Color) GetValue(EndColorProperty);
            set
            {
                if (Equals(EndColor, value))
                    return;

                SetValue(EndColorProperty, value);
                OnPropertyChanged();
            }
        }

        public double AngleGradient
        {
            get => (double) GetValue(AngleGradientProperty);
            set
            {
                // Plain double equality: NaN never equals NaN, so assigning NaN again always
                // writes and notifies.
                if (AngleGradient == value)
                    return;

                SetValue(AngleGradientProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
