/*
 * Masks phone numbers: three groups of digits split by spaces or dashes (the first may sit in brackets and follow a +country code), or a + with
 * 9 to 14 digits.
 */
using System.Text.RegularExpressions;

namespace Dordenor.Sdk.Portable.Sentry.Logging.Filters
{
    /// <summary>
    /// Applies a mask to phone numbers
    /// </summary>
    public class PhoneNumberFilter : IFilter
    {
        private static readonly Regex phoneRegex = new Regex(
            @"(?<![\w.])(?:(?:\+\d{1,3}[ -]?)?\(?\d{3}\)?[ -]\d{3}[ -]\d{3,4}|\+\d{9,14})(?![\w.])");

        public string Filter(string input)
        {
            // For call 600-700-800 now, the result is call ##-PHONE-TRUNC-## now.
            return phoneRegex.Replace(input, "##-PHONE-TRUNC-##");
        }
    }
}
