using Android.Graphics;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidUtilsService : IDroidUtilsService
    {
        /// <summary>
        /// Keeps only red, green and blue, so alpha is dropped: 0x80FF0000 becomes opaque red.
        /// </summary>
        public Color GetColorFromInteger(int color) =>
            Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color), Color.GetBlueComponent(color));
    }
}
