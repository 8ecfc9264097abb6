/*
 * Contract whose parameterless Create returns a SentryApp for error-report data.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public interface ISentryAppFactory
    {
        SentryApp Create();
    }
}
