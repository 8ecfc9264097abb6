/*
 * Returns a view's Xamarin.Forms Android renderer, creating and attaching one through Platform
 * when none exists, so repeated calls reuse it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Belberel.Sdk.XF.Droid.Extensions
{
	public static class PlayerDroidXFExtensions
	{
		public static IVisualElementRenderer ToDroidViewRenderer(this View view)
		{
			if (Platform.GetRenderer(view) == null)
			{
				Platform.SetRenderer(view, Platform.CreateRenderer(view));
			}

			return Platform.GetRenderer(view);
		}
	}
}
