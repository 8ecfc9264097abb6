// Stands in for CarouselView.FormsPlugin's CarouselViewControl: holds the slides and the current position as bindable values; nothing is drawn.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl));

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }
    }
}
