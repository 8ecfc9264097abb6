/*
 * Android renderer for SliderView. It sets up the native SeekBar from the element's maximum,
 * value, thumb visibility and progress color, and keeps these in sync as element properties
 * change. User drags, and the start and end of touch tracking, are passed back through
 * SliderView.NotifyProgressChange with the seek bar's current progress. The thumb drawable is
 * saved when hidden so it can be put back later. The renderer also acts as its own touch listener,
 * swallowing touches while the element is input transparent.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.XF.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(Belberel.Sdk.XF.Views.SliderView), typeof(Belberel.Sdk.XF.Droid.Renderers.DroidSliderView))]

namespace Belberel.Sdk.XF.Droid.Renderers
{
    public class DroidSliderView : SliderRenderer, SeekBar.IOnSeekBarChangeListener, View.IOnTouchListener
    {
        public DroidSliderView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Saved by HideThumb and null until the thumb has been hidden once, so ShowThumb has
        /// nothing to restore before that.
        /// </summary>
        private Drawable thumb;
        /// <summary>
        /// Last progress color read from the element; also used to tint a restored thumb.
        /// </summary>
        private Color progressColor;

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            // Nothing to set up when the renderer is being detached from its element.
            if (e.NewElement == null)
            {
                return;
            }

            // Read before ManageThumbVisibility so any thumb it restores is tinted with the
            // current color.
            if (Element is SliderView sliderView)
            {
                progressColor = sliderView.ProgressColor.ToAndroid();
            }

            // The renderer receives the progress and tracking callbacks of its own SeekBar.
            Control.SetOnSeekBarChangeListener(this);
            ManageThumbVisibility();
            SetSliderColor();

            // Convert.ToInt32 rounds halves to even, so 10.5 becomes 10 and 11.5 becomes 12, and
            // fractional slider values lose their fraction. Max is set before Progress because the
            // bar clamps progress to its maximum.
            Control.Max = Convert.ToInt32(Element.Maximum);
            Control.Progress = Convert.ToInt32(Element.Value);
        }

        private void HideThumb()
        {
            if (Control == null)
            {
                return;
            }

            // Keeps the current thumb so ShowThumb can put it back.
            thumb = Control.Thumb;
            var transparentDrawable = new ColorDrawable(Color.Transparent);
            Control.SetThumb(transparentDrawable);
            // The seek bar background is cleared too; ShowThumb restores only the thumb.
            Control.Background = null;
        }

        private void SetSliderColor()
        {
            if (!(Element is SliderView sliderView))
            {
                return;
            }

            progressColor = sliderView.ProgressColor.ToAndroid();
            // SrcIn keeps the drawable's shape and alpha and replaces its colors with
            // progressColor.
            Control.ProgressDrawable.SetColorFilter(progressColor, PorterDuff.Mode.SrcIn);
        }

        private void ShowThumb()
        {
            // If no thumb was ever saved, a visible thumb stays as the SeekBar's own untinted
            // drawable.
            if (Control == null || thumb == null)
            {
                return;
            }

            thumb.SetColorFilter(progressColor, PorterDuff.Mode.SrcIn);

            Control.SetThumb(thumb);
        }

        private void ManageThumbVisibility()
        {
            if (!(Element is SliderView sliderView))
            {
                return;
            }

            if (sliderView.IsThumbVisible)
            {
                ShowThumb();
                return;
            }

            HideThumb();
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            // Only user-driven changes are reported. Progress set from OnElementPropertyChanged
            // arrives with fromUser false, so setting Value does not echo back to the element.
            if (fromUser)
            {
                if (Element is SliderView sliderView)
                {
                    sliderView.NotifyProgressChange(new SliderChangedEventData(SliderChangedEventType.IsDraggingSlider, progress));
                }
            }
        }

        public bool OnTouch(View v,
            Android.Views.MotionEvent e)
        {
            // Returning true consumes every touch, which keeps the bar inert while this listener
            // is attached.
            return true;
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            if (Element is SliderView sliderView)
            {
                sliderView.NotifyProgressChange(new SliderChangedEventData(SliderChangedEventType.StartTracking, seekBar.Progress));
            }
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            if (Element is SliderView sliderView)
            {
                sliderView.NotifyProgressChange(new SliderChangedEventData(SliderChangedEventType.StopTracking, seekBar.Progress));
            }
        }

        protected override void OnElementPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Property changes that arrive when no native control exists are ignored.
            if (Control == null)
                return;

            if (e.PropertyName == Slider.ValueProperty.PropertyName)
            {
                Control.Progress = Convert.ToInt32(Element.Value);
            }
            else if (e.PropertyName == Slider.MaximumProperty.PropertyName)
            {
                Control.Max = Convert.ToInt32(Element.Maximum);
            }
            else if (e.PropertyName == VisualElement.InputTransparentProperty.PropertyName)
            {
                // Attaching this renderer blocks input while InputTransparent is true; null
                // removes the listener again.
                Control.SetOnTouchListener(Element.InputTransparent ? this : null);
            }
            else if (e.PropertyName == SliderView.IsThumbVisibleProperty.PropertyName)
            {
                ManageThumbVisibility();
            }
            else if (e.PropertyName == SliderView.ProgressColorProperty.PropertyName)
            {
                SetSliderColor();
            }
        }
    }
}
