/*
 * Masks user tokens (GUID values after a Token key, in any letter case) and keeps the key.
 */
using System.Text.RegularExpressions;
using Dordenor.Sdk.Portable.Infrastructure;

namespace Dordenor.Sdk.Portable.Sentry.Logging.Filters
{
    /// <summary>
    /// Applies a mask to user tokens
    /// </summary>
    public class TokenFilter : IFilter
    {
        private static readonly Regex tokenRegex = new Regex(DordenorSdkConstants.Other.TokenReplaceRegex, RegexOptions.IgnoreCase);

        public string Filter(string input)
        {
            // For userToken=0f1e2d3c-4b5a-6978-8a9b-0c1d2e3f4a5b, the result is userToken=##-TOKEN-TRUNC-##.
            return tokenRegex.Replace(input, "$1##-TOKEN-TRUNC-##");
        }
    }
}
