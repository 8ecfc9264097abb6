using Android.Content;
using Android.Graphics;

namespace Dordenor.Sdk.Lib.Droid.Services
{
    /// <summary>
    /// Contract for display size and dp-to-pixel conversion with a given context.
    /// </summary>
    public interface IMetricsService
    {
        Point GetDisplaySize(Context context);
        int DpToPx(int dp, Context ctx);
    }
}
