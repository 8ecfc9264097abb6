/*
 * String helpers that strip curly braces and capitalize the first letter.
 */
using System;
using System.Linq;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Removes "{" and "}" from a string
        /// </summary>
        public static string RemoveBracelets(this string str)
        {
            // Removes every brace anywhere in the string; for example, "{abc}" becomes "abc".
            return str.Replace("{", string.Empty).Replace("}", string.Empty);
        }

        public static string ToUpperFirst(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Only the first char is changed, with invariant casing; for example, "hello" becomes
            // "Hello".
            return char.ToUpperInvariant(text[0])
                   + text.Substring(1, text.Length - 1);
        }
    }
}
