/*
 * Masks the value of any JSON field whose name ends in Password, also inside escaped JSON, and keeps the field name.
 */
using System.Text.RegularExpressions;

namespace Dordenor.Sdk.Portable.Sentry.Logging.Filters
{
    /// <summary>
    /// Applies a mask to passwords in the POST data
    /// </summary>
    public class PasswordPostFilter : IFilter
    {
        private static readonly Regex passwordRegex = new Regex(@"(\\?""\w*Password\\?""\s*:\s*\\?"")([^""\\]*)", RegexOptions.IgnoreCase);

        public string Filter(string input)
        {
            // For {"Login":"a","Password":"x"}, the result is {"Login":"a","Password":"##-PASS-TRUNC-##"}.
            return passwordRegex.Replace(input, "$1##-PASS-TRUNC-##");
        }
    }
}
