/*
 * Wraps an Android view that overlays the player: the native view of a Forms renderer, or a plain
 * view set through LayerView. Enable and Disable switch visibility together with IsEnabled.
 * SetMeasurements sizes the view from native pixel measurements and lays out the Forms element
 * with device-independent ones; RefreshLayout reapplies the current size. Both then center the
 * view in a FrameLayout parent and cancel the parent's scale. AnimateSetMeasurementsAsync runs a
 * 0-to-1 ValueAnimator from the current size to a target.
 */
using Android.Views;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Lib.Droid.Extensions;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.Portable.Utils;
using Belberel.Sdk.XF.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Android;

namespace Belberel.Sdk.XF.Droid.Infrastructure
{
	public class DroidPlayerViewLayer : IDroidPlayerViewLayer
	{
		View layerView;
		readonly IVisualElementRenderer layerRenderer;


		public bool IsEnabled { get; private set; }

		public bool Relayout { get; set; }

		public Action OnClick { get; set; }

		/// <summary>
		/// A renderer's view wins; the setter only matters when no renderer was given.
		/// </summary>
		public View LayerView
		{
			get
			{
				if (layerRenderer != null)
				{
					return layerRenderer.View;
				}

				return layerView;
			}
			set
			{
				layerView = value;

				// The layer takes neither clicks nor focus.
				layerView.Clickable = false;
				layerView.Focusable = false;
			}
		}


		public DroidPlayerViewLayer(IVisualElementRenderer layerRenderer)
		{
			this.layerRenderer = layerRenderer;

			LayerView.Clickable = false;
			LayerView.Focusable = false;
		}

		/// <summary>
		/// With this constructor LayerView must be assigned before Enable, Disable or any layout
		/// call, since they all dereference it.
		/// </summary>
		public DroidPlayerViewLayer()
		{
		}



		public void Disable()
		{
			IsEnabled = false;

			LayerView.Visibility = ViewStates.Invisible;
		}

		public void Enable()
		{
			IsEnabled = true;

			LayerView.Visibility = ViewStates.Visible;
		}

		public void SetMeasurements(PlayerMeasurements deviceIndependentMeasurements, PlayerMeasurements nativeMeasurements)
		{
			if (layerRenderer != null)
			{
				// Math.Ceiling rounds up, so a width of 320.4 becomes 321 pixels and the view
				// never comes out smaller than measured.
				layerRenderer.View.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams((int)Math.Ceiling(nativeMeasurements.Width), (int)Math.Ceiling(nativeMeasurements.Height));

				layerRenderer.Element.Layout(deviceIndependentMeasurements.ToRectangleCeiling());

				layerRenderer.UpdateLayout();
			}
			else
			{
				LayerView.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams((int)Math.Ceiling(nativeMeasurements.Width), (int)Math.Ceiling(nativeMeasurements.Height));
			}

			var parent = LayerView.Parent as Android.Widget.FrameLayout;

			if (parent != null)
			{
				// Inverting the parent's scale keeps the layer at its own size: a parent scaled
				// 2.0 gives the layer 0.5.
				LayerView.ScaleX = 1 / parent.ScaleX;

				LayerView.ScaleY = 1 / parent.ScaleY;

				// Centers vertically: parent 1080 high, layer 600 gives a translation of 240.
				LayerView.TranslationY = (float)((parent.Height - nativeMeasurements.Height) / 2.0);

				// LayoutFlowDirection.DirectionMultiplier sets the sign of the horizontal shift.
				LayerView.TranslationX = (float)((parent.Width - nativeMeasurements.Width) / 2.0) * LayoutFlowDirection.DirectionMultiplier;

				parent.Invalidate();
			}

			LayerView.Invalidate();
		}

		public void RefreshLayout()
		{
			if (layerRenderer != null)
			{
				layerRenderer.View.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams(layerRenderer.View.Width, layerRenderer.View.Height);

				layerRenderer.Element.Layout(new Xamarin.Forms.Rectangle(layerRenderer.View.Left, layerRenderer.View.Top, layerRenderer.View.Width, layerRenderer.View.Height));

				layerRenderer.UpdateLayout();
			}
			else if (LayerView.Width > 0 && LayerView.Height > 0)
			{
				LayerView.LayoutParameters = new Android.Widget.FrameLayout.LayoutParams(LayerView.Width, LayerView.Height);
			}

			var parent = LayerView.Parent as Android.Widget.FrameLayout;

			if (parent != null)
			{
				LayerView.ScaleX = 1 / parent.ScaleX;

				LayerView.ScaleY = 1 / parent.ScaleY;

				// Integer division here drops the half pixel: (1081 - 600) / 2 gives 240.
				LayerView.TranslationY = (parent.Height - (layerRenderer?.View?.Height ?? LayerView.Height)) / 2;

				LayerView.TranslationX = ((parent.Width - (layerRenderer?.View?.Width ?? LayerView.Width)) / 2) * LayoutFlowDirection.DirectionMultiplier;

				parent.Invalidate();
			}

			LayerView.Invalidate();
		}

		public async Task AnimateSetMeasurementsAsync(PlayerMeasurements nativeMeasurements, double duration)
		{
			var animator = Android.Animation.ValueAnimator.OfFloat(0, 1);

			// The start size is the view's current pixel size; the listener gets start, target and
			// this layer for each animated fraction.
			animator.AddUpdateListener(new AnimatorUpdateListener(new PlayerMeasurements
			{
				Width = LayerView.Width,
				Height = LayerView.Height
			}, nativeMeasurements, this));

			// Duration is in seconds and becomes milliseconds: 0.3 gives 300.
			animator.SetDuration((long)(1000 * duration));

			await animator.StartAsync();

			// Listeners are removed after the animation ends so the animator holds no reference to
			// this layer.
			animator.RemoveAllListeners();
			animator.RemoveAllUpdateListeners();
		}
	}
}
