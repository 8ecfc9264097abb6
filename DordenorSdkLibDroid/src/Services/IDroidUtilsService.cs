using Android.Graphics;

namespace Dordenor.Sdk.Lib.Droid.Services
{
    /// <summary>
    /// Contract for turning a packed integer color into an Android Color.
    /// </summary>
    public interface IDroidUtilsService
    {
        Color GetColorFromInteger(int color);
    }
}
