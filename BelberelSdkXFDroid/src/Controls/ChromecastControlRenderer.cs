/*
 * Renders ChromecastControl as an Android MediaRouteButton supplied by IDroidChromecastService. On
 * the first element change it opens a child lifetime scope from AppContainer.Container, resolves
 * the service once and creates the native button when the Chromecast feature is available.
 * Otherwise Control stays null. The scope lives as long as the renderer and is disposed with it.
 */
using Android.Content;
using Android.Support.V7.App;
using Android.Support.V7.Media;
using Autofac;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.XF.Droid.Controls;
using Dordenor.Sdk.XF.Droid.Extensions;
using Dordenor.Sdk.XF.Droid.Infrastructure;
using Dordenor.Sdk.XF.Droid.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Services;
using Belberel.Sdk.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Belberel.Sdk.XF.Controls.ChromecastControl), typeof(Belberel.Sdk.XF.Droid.Controls.ChromecastControlRenderer))]

namespace Belberel.Sdk.XF.Droid.Controls
{
	public class ChromecastControlRenderer : ViewRenderer<ChromecastControl, MediaRouteButton>
	{
		protected ILifetimeScope scope;
		protected IDroidChromecastService droidChromecastService;

		protected override void OnElementChanged(ElementChangedEventArgs<ChromecastControl> e)
		{
			base.OnElementChanged(e);

			// The scope is created once and reused across element changes so the service keeps a
			// single owner.
			if (scope == null)
			{
				scope = AppContainer.Container.BeginLifetimeScope();
			}


			// The native button is created only once; if the feature was unavailable, a later
			// element change checks again.
			if (Control == null)
			{
				if (droidChromecastService == null)
				{
					droidChromecastService = scope.Resolve<IDroidChromecastService>();
				}

				if (droidChromecastService.IsChromecastFeatureAvailable)
				{
					SetNativeControl(droidChromecastService.CreateMediaRouteButton());
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (scope != null)
			{
				// Disposing the scope releases what it resolved; nulling it keeps a second Dispose
				// call from disposing it again.
				scope.Dispose();
				scope = null;
			}

			base.Dispose(disposing);
		}
	}
}
