/*
 * Masks the value after any Password= key, up to the next ampersand or double quote, and keeps the
 * key itself.
 */
using System.Text.RegularExpressions;

namespace Dordenor.Sdk.Portable.Sentry.Logging.Filters
{
    /// <summary>
    /// Applies a mask to passwords in the QueryString
    /// </summary>
    public class PasswordGetFilter : IFilter
    {
        private static readonly Regex passwordRegex;

        static PasswordGetFilter()
        {
            passwordRegex = new Regex(@"(Password=)([^&""]*)", RegexOptions.IgnoreCase);
        }

        public string Filter(string input)
        {
            // For a=1&password=x&b=2, the result is a=1&password=##-PASS-TRUNC-##&b=2.
            return passwordRegex.Replace(input, "$1##-PASS-TRUNC-##");
        }
    }
}
