/*
 * Android helpers of the Forms layer.
 */
using Android.Content.Res;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.XF.Droid.Infrastructure
{
    public static class DroidUtils
    {
        public static PageOrientation GetPageOrientation(Configuration configuration)
        {
            return configuration?.Orientation == Orientation.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
        }
    }
}
