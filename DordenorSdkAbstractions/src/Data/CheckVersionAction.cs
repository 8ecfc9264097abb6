/*
 * What the app should do about its version: nothing, warn about a newer one, or force an update.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public enum CheckVersionAction
    {
        None,
        WarningForInfo,
        ForceUpdate
    }
}
