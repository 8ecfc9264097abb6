/*
 * Wraps a list as {"values": [...]}, the shape the store endpoint takes for exceptions and breadcrumbs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryValues<T>
    {
        public SentryValues(IEnumerable<T> values)
        {
            this.Values = new List<T>(values);
        }

        [JsonProperty(PropertyName = "values")]
        public List<T> Values { get; }
    }
}
