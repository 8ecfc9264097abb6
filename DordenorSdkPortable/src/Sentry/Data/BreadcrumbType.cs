/*
 * Breadcrumb kinds, where Navigation is 0 and therefore the default.
 */
namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public enum BreadcrumbType
    {
        Navigation,
        Http
    }
}
