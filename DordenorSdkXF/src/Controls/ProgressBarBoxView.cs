/*
 * Draws a horizontal progress bar as a single BoxView pinned to the start, whose WidthRequest is
 * the control's WidthRequest scaled by Progress / MaxValue. Bindable property change handlers push
 * the colour, the bar width and the visibility into the child view. When no width has been
 * requested, the first finite positive width offered during measurement is adopted as
 * WidthRequest, so the bar has something to scale against.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Controls
{
    public class ProgressBarBoxView : ContentView, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at zero width, so nothing shows until both a progress value and a control width
        /// are known.
        /// </summary>
        public BoxView ProgressView;
        
        public ProgressBarBoxView()
        {
            ProgressView = new BoxView
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 0
            };
            
            Content = ProgressView;
        }

        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create
        (
            propertyName: "ProgressColor",
            returnType: typeof(Color),
            declaringType: typeof(ProgressBarBoxView),
            defaultValue: default(Color),
            propertyChanged: ProgressColorPropertyChanged
        );

        /// <summary>
        /// Applies the colour to the inner BoxView's background; a null value falls back to red.
        /// </summary>
        private static void ProgressColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bb = (ProgressBarBoxView)bindable;
            bb.ProgressColor = newValue != null ? (Color)newValue : Color.Red;
            bb.ProgressView.BackgroundColor = bb.ProgressColor;
        }

        public Color ProgressColor
        {
            get => (Color)GetValue(ProgressColorProperty);
            set
            {
                if (ProgressColor == value)
                {
                    return;
                }

                SetValue(ProgressColorProperty, value);
                OnPropertyChanged();
            }
        }
        
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create
        (
            propertyName: "Progress",
            returnType: typeof(double),
            declaringType: typeof(ProgressBarBoxView),
            defaultValue: 0d,
            propertyChanged: ProgressPropertyChanged
        );

        /// <summary>
        /// With WidthRequest 300, Progress 0.25 and MaxValue 1 the bar is 75 wide. Values below 0
        /// or above MaxValue are ignored here, so the property holds the rejected value while the
        /// bar keeps its previous width.
        /// </summary>
        private static void ProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var bb = (ProgressBarBoxView)bindable;
            var v = newValue != null ? (double)newValue : 0;
            if (v < 0 || v > bb.MaxValue)
            {
                return;
            }
            bb.Progress = v;
            bb.ProgressView.WidthRequest = bb.WidthRequest * v / bb.MaxValue ;
        }
        
        /// <summary>
        /// Recomputes the bar width from the current values; it runs after OnMeasure adopts a
        /// width.
        /// </summary>
        void UpdateProgresView()
        {
            if (ProgressView != null)
            {
                ProgressView.WidthRequest = WidthRequest * Progress / MaxValue;
            }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // WidthRequest defaults to -1, so a value below 1 means no width was requested. The
            // constraint is applied on the main thread after this measure pass rather than during
            // it, and once it is set this branch stops firing.
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && WidthRequest < 1)
            {
                Device.BeginInvokeOnMainThread(() => { WidthRequest = widthConstraint; UpdateProgresView(); });
            } 
            return base.OnMeasure(widthConstraint, heightConstraint);
        }

        public double Progress
		{
			get => (double)GetValue(ProgressProperty);
			set
			{
				if (Progress == value)
				{
					return;
				}

				SetValue(ProgressProperty, value);
				OnPropertyChanged();
			}
		}
        
        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create
        (
            propertyName: "MaxValue",
            returnType: typeof(double),
            declaringType: typeof(ProgressBarBoxView),
            defaultValue: 1d,
            propertyChanged: MaxValuePropertyChanged
        );

        /// <summary>
        /// Only stores the new maximum; the bar width is recomputed on the next Progress change or
        /// when a width is adopted.
        /// </summary>
        private static void MaxValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var b = (ProgressBarBoxView)bindable;
            var v = newValue != null ? (double) newValue : 1;
            b.MaxValue = v;
        }
        
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set
            {
                if (MaxValue == value)
                {
                    return;
                }

                SetValue(MaxValueProperty, value);
                OnPropertyChanged();
            }
        }
        
        public static readonly BindableProperty VisibilityProperty = BindableProperty.Create
        (
	        propertyName: "Visibility",
	        returnType: typeof(bool),
	        declaringType: typeof(ProgressBarBoxView),
	        defaultValue: true,
	        propertyChanged: VisibilityPropertyChanged
        );

        /// <summary>
        /// Hides the bar by setting Opacity to 0 instead of IsVisible, so the control keeps its
        /// layout space.
        /// </summary>
        private static void VisibilityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
	        var bb = (ProgressBarBoxView)bindable;
			
	        bb.Visibility = newValue != null ? (bool)newValue : true;
	        bb.Opacity = bb.Visibility ? 1 : 0;
        }

        public bool Visibility
		{
			get => (bool)GetValue(VisibilityProperty);
			set
			{
				if (Visibility == value)
				{
					return;
				}

				SetValue(VisibilityProperty, value);
				OnPropertyChanged();
			}
		}
    }
}
