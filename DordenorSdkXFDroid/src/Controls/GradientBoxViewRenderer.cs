/*
 * Renderer of GradientBoxView: its background is a gradient from the start colour to the end colour along the angle,
 * in steps of 45 degrees (0 left to right, 90 top to bottom).
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Dordenor.Sdk.XF.Controls;
using Dordenor.Sdk.XF.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientBoxView), typeof(GradientBoxViewRenderer))]

namespace Dordenor.Sdk.XF.Droid.Controls
{
    public class GradientBoxViewRenderer : VisualElementRenderer<GradientBoxView>
    {
        private static readonly GradientDrawable.Orientation[] Orientations =
        {
            GradientDrawable.Orientation.LeftRight,
            GradientDrawable.Orientation.TlBr,
            GradientDrawable.Orientation.TopBottom,
            GradientDrawable.Orientation.TrBl,
            GradientDrawable.Orientation.RightLeft,
            GradientDrawable.Orientation.BrTl,
            GradientDrawable.Orientation.BottomTop,
            GradientDrawable.Orientation.BlTr
        };

        public GradientBoxViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<GradientBoxView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                this.UpdateGradient();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == GradientBoxView.StartColorProperty.PropertyName
                || e.PropertyName == GradientBoxView.EndColorProperty.PropertyName
                || e.PropertyName == GradientBoxView.AngleGradientProperty.PropertyName)
            {
                this.UpdateGradient();
            }
        }

        private void UpdateGradient()
        {
            var step = (int)Math.Round(this.Element.AngleGradient / 45) % Orientations.Length;
            var colors = new int[] { this.Element.StartColor.ToAndroid(), this.Element.EndColor.ToAndroid() };
            this.Background = new GradientDrawable(Orientations[(step + Orientations.Length) % Orientations.Length], colors);
        }
    }
}
