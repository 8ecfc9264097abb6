/*
 * Contract with a single Scrub method that takes log text and returns it.
 */
namespace Dordenor.Sdk.Portable.Sentry.Logging
{
    public interface IScrubber
    {
        string Scrub(string input);
    }
}
