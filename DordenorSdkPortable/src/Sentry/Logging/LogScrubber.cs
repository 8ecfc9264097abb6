/*
 * Runs a string through a fixed chain of masking filters for cards, phone numbers, passwords in
 * query and post data, and tokens.
 */
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Portable.Sentry.Logging.Filters;

namespace Dordenor.Sdk.Portable.Sentry.Logging
{
    public class LogScrubber : IScrubber
    {
        private readonly List<IFilter> filters;

        public LogScrubber()
        {
            this.filters = new List<IFilter> {
                new CreditCardFilter(),
                new PhoneNumberFilter(),
                new PasswordGetFilter(),
                new PasswordPostFilter(),
                new TokenFilter()
            };
        }

        public List<IFilter> Filters
        {
            get { return this.filters; }
        }

        public string Scrub(string input)
        {
            // Null, empty or whitespace input comes back as it is, so no filter ever sees null.
            if (string.IsNullOrWhiteSpace(input))
            {
                return input;
            }

            // Each filter receives the previous filter's output, so list order is the order in
            // which filters apply.
            return this.filters.Aggregate(input, (current, f) => f.Filter(current));
        }
    }
}
