/*
 * Event severities from Fatal (0) to Debug (4), so default(ErrorLevel) is Fatal.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public enum ErrorLevel
    {
        Fatal,
        Critical = Fatal,
        Error,
        Warning,
        Info,
        Debug
    }
}
