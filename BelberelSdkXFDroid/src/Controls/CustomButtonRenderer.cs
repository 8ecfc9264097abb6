/*
 * Android renderer for CustomButton that applies a named style from DroidStyles.ButtonStyles: a
 * background resource, a text color and, on API 21 and later, no state-list animator. Each
 * override returns early once the renderer is disposed. It also catches exceptions and sends them
 * to Sentry instead of letting them escape. GetDesiredSize answers with an empty SizeRequest both
 * after disposal and on failure. IDroidUtilsService is resolved lazily and cached.
 */
using Android.OS;
using Autofac;
using Dordenor.Sdk.Lib.Droid.Services;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.XF.Controls;
using Belberel.Sdk.XF.Droid.Infrastructure;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Belberel.Sdk.XF.Controls.CustomButton), typeof(Belberel.Sdk.XF.Droid.Controls.CustomButtonRenderer))]

namespace Belberel.Sdk.XF.Droid.Controls
{
	public class CustomButtonRenderer : ButtonRenderer
	{
		protected bool isDisposed;
		protected IDroidUtilsService droidUtils;

		/// <summary>
		/// Resolved from a short-lived scope on first access and cached in droidUtils for later
		/// calls.
		/// </summary>
		protected IDroidUtilsService DroidUtils
		{
			get
			{
				if (droidUtils == null)
				{
					using (var scope = AppContainer.Container.BeginLifetimeScope())
					{
						droidUtils = scope.Resolve<IDroidUtilsService>();
					}
				}

				return droidUtils;
			}
		}


		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			if (isDisposed)
			{
				return;
			}

			try
			{
				base.OnElementChanged(e);

				if (Control != null)
				{
					// A null, empty or whitespace ButtonStyle falls back to the "Default" style
					// set.
					var buttonStyle = string.IsNullOrWhiteSpace(((CustomButton)Element).ButtonStyle) ? "Default" : ((CustomButton)Element).ButtonStyle;

					// A failing lookup here, like any exception in this block, is caught below and
					// reported rather than crashing layout.
					var buttonStyleSet = DroidStyles.ButtonStyles[buttonStyle];

					Control.SetBackgroundResource(buttonStyleSet.BackgroundResource);

					// ContextCompat.GetColor returns a packed ARGB integer, which DroidUtils turns
					// into a color for SetTextColor.
					Control.SetTextColor(DroidUtils.GetColorFromInteger(Android.Support.V4.Content.ContextCompat.GetColor(Context, buttonStyleSet.TextColorResource)));

					if ((int)Build.VERSION.SdkInt >= 21)
					{
						// Clearing StateListAnimator removes the default pressed-state elevation
						// and shadow animation that buttons get from Lollipop (API 21).
						Control.StateListAnimator = null;
					}
				}
			}
			catch (Exception ex)
			{
				ex.SendToSentry(ErrorLevel.Error);
			}
		}


		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (isDisposed)
			{
				return;
			}

			try
			{
				base.OnElementPropertyChanged(sender, e);
			}
			catch (Exception ex)
			{
				ex.SendToSentry(ErrorLevel.Error);
			}
		}


		public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			if (isDisposed)
			{
				return new SizeRequest();
			}

			try
			{
				return base.GetDesiredSize(widthConstraint, heightConstraint);
			}
			catch (Exception ex)
			{
				ex.SendToSentry(ErrorLevel.Error);

				// A zero-size request lets layout continue after a measuring failure.
				return new SizeRequest();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (isDisposed)
			{
				return;
			}

			// The flag is set before base disposal so any reentrant Dispose or callback returns
			// immediately.
			isDisposed = true;

			base.Dispose(disposing);
		}
	}
}
