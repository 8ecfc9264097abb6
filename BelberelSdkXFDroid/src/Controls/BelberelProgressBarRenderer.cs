/*
 * Android renderer for BelberelProgressbar that colors the native bar with the element's
 * ProgressColor and thickens it through ScaleY, choosing the method by Android version. Before
 * Lollipop it filters the progress drawable with SrcIn and scales by 4. Lollipop and Lollipop MR1
 * use a tint list and scale by 5, and later versions tint and use the element's ProgressHeight as
 * the scale. The styling is applied in OnElementChanged.
 */
using Belberel.Sdk.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics;

[assembly: ExportRenderer(typeof(Belberel.Sdk.XF.Controls.BelberelProgressbar), typeof(Belberel.Sdk.XF.Droid.Controls.BelberelProgressBarRenderer))]

namespace Belberel.Sdk.XF.Droid.Controls
{
	public class BelberelProgressBarRenderer :  ProgressBarRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
		{
			base.OnElementChanged(e);

			// A null NewElement on detach gives null and skips styling; a non-BelberelProgressbar
			// element makes this cast throw.
			var xProgressbar = (BelberelProgressbar)e.NewElement;

			if (Control != null && xProgressbar != null)
			{
				var xColor = xProgressbar.ProgressColor;

				if ((int)Android.OS.Build.VERSION.SdkInt < (int)Android.OS.BuildVersionCodes.Lollipop)
				{
					Control.ProgressDrawable.SetColorFilter(xColor.ToAndroid(), AColor.PorterDuff.Mode.SrcIn);

					// ScaleY multiplies the drawn height, so 4 makes the bar four times as thick.
					Control.ScaleY = 4;
				}
				else
				{
					if (Android.OS.Build.VERSION.SdkInt == Android.OS.BuildVersionCodes.Lollipop || Android.OS.Build.VERSION.SdkInt == Android.OS.BuildVersionCodes.LollipopMr1)
					{
						Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(xColor.ToAndroid());

						Control.ScaleY = 5;
					}
					else
					{
						Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(xColor.ToAndroid());

						// ProgressHeight is a scale factor, not a pixel height: 3 draws the bar
						// three times its default thickness.
						Control.ScaleY = xProgressbar.ProgressHeight;
					}
				}
			}
		}
	}
}
