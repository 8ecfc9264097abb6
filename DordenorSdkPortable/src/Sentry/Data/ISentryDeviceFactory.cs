/*
 * Contract whose parameterless Create returns a SentryDevice for error-report data.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public interface ISentryDeviceFactory
    {
        SentryDevice Create();
    }
}
