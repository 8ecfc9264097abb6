/*
 * Contract that maps one input string to a filtered output string.
 */
namespace Dordenor.Sdk.Portable.Sentry.Logging
{
    public interface IFilter
    {
        string Filter(string input);
    }
}
