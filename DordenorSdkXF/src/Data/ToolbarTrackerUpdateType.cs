/*
 * Why the page tracker reports a toolbar update.
 */
namespace Dordenor.Sdk.XF.Data
{
    public enum ToolbarTrackerUpdateType
    {
        OnPageUpdated,
        ToolbarUpdated
    }
}
