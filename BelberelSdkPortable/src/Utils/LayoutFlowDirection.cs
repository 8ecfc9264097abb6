/*
 * Whether the app lays out right to left, and the sign horizontal offsets take for it.
 */
namespace Belberel.Sdk.Portable.Utils
{
    public static class LayoutFlowDirection
    {
        public static bool IsRTL { get; set; }

        public static int DirectionMultiplier => IsRTL ? -1 : 1;
    }
}
