/*
 * Contract whose parameterless Create returns a SentryOs for error-report data.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public interface ISentryOsFactory
    {
        SentryOs Create();
    }
}
