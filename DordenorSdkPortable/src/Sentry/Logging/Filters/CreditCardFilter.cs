/*
 * Finds runs of 13 to 16 digits separated by optional spaces or dashes. It masks only the runs
 * that pass a mod-10 checksum and leaves the others unchanged.
 */
using System.Text.RegularExpressions;

namespace Dordenor.Sdk.Portable.Sentry.Logging.Filters
{
    /// <summary>
    /// Applies a mask to credit card numbers
    /// </summary>
    public class CreditCardFilter : IFilter
    {
        public string Filter(string input)
        {
            var regex = new Regex(@"\b(?:\d[ -]*?){13,16}\b", RegexOptions.IgnoreCase);
            return regex.Replace(input, m => this.IsValidCreditCardNumber(m.Value) ? @"####-CC-TRUNCATED-####" : m.Value);
        }

        private bool IsValidCreditCardNumber(string number)
        {
            // Once separators are removed, only digits remain, so each digit's value is a valid
            // index into multipliers.
            number = number.Replace("-", string.Empty);
            number = number.Replace(" ", string.Empty);

            int[] multipliers = { 0, 1, 2, 3, 4, -4, -3, -2, -1, 0 };
            var checkSum = 0;

            var digits = number.ToCharArray();
            for (var index = digits.Length - 1; index > -1; index--)
            {
                var current = digits[index] - '0';
                checkSum += current;
                // This is true for the second digit from the right and every other digit leftward.
                // For 18, the 8 adds 8, and the 1 adds 1 plus multipliers[1], totalling 10, so it
                // passes.
                if ((index - digits.Length) % 2 == 0)
                {
                    checkSum += multipliers[current];
                }
            }

            return checkSum % 10 == 0;
        }
    }
}
