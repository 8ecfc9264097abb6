/*
 * Breadcrumb severities from Critical down to Debug, numbered 0 to 4.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public enum BreadcrumbLevel
    {
        Critical,
        Error,
        Warning,
        Info,
        Debug
    }
}
