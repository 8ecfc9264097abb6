/*
 * Contract whose parameterless Create returns a SentryUser for error-report data.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public interface ISentryUserFactory
    {
        SentryUser Create();
    }
}
