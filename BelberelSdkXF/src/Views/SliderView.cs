using Belberel.Sdk.Abstractions.Data;
using System;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Views
{
    public class SliderView : Slider
    {
        /// <summary>
        /// Used to select if the thumb is visible.
        /// </summary>
        public static readonly BindableProperty IsThumbVisibleProperty =
            BindableProperty.Create(nameof(IsThumbVisible), typeof(bool), typeof(SliderView), true);

        /// <summary>
        /// Used to configure if the thumb is visible.
        /// </summary>
        public bool IsThumbVisible
        {
            get => (bool)GetValue(IsThumbVisibleProperty);
            set
            {
                if (IsThumbVisible == value)
                {
                    return;
                }

                SetValue(IsThumbVisibleProperty, value);
                OnPropertyChanged(nameof(IsThumbVisible));
            }
        }

        /// <summary>
        /// Used to configure safe Maximum.
        /// </summary>
        public static readonly BindableProperty SafeMaximumProperty =
            BindableProperty.Create(nameof(SafeMaximum), typeof(double), typeof(SliderView), 1d, propertyChanged:
                (bindable, oldValue, newValue) =>
                {
                    if (bindable is SliderView slider && newValue is double maximum && maximum > slider.Minimum)
                    {
                        slider.Maximum = maximum;
                    }
                });

        /// <summary>
        /// Used to configure safe Maximum.
        /// </summary>
        public double SafeMaximum
        {
            get => (double)GetValue(SafeMaximumProperty);
            set
            {
                if (SafeMaximum == value)
                {
                    return;
                }

                SetValue(SafeMaximumProperty, value);
                OnPropertyChanged(nameof(SafeMaximum));
            }
        }

        /// <summary>
        /// Used to configure progress color.
        /// </summary>
        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(SliderView), Color.Red);

        /// <summary>
        /// Used to configure progress color.
        /// </summary>
        public Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set
            {
                if (Equals(ProgressColor, value))
                {
                    return;
                }

                SetValue(ProgressColorProperty, value);
                OnPropertyChanged(nameof(ProgressColor));
            }
        }

        /// <summary>
        /// Used to notify that progress has been changed.
        /// </summary>
        public event EventHandler<SliderChangedEventData> OnProgressChange;

        public void NotifyProgressChange(SliderChangedEventData e) => OnProgressChange?.Invoke(this, e);
    }
}
