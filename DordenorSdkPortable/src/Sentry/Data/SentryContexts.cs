/*
 * The device, operating system and app contexts of a report, each omitted from the JSON when null.
 */
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryContexts
    {
        [JsonProperty(PropertyName = "device", NullValueHandling = NullValueHandling.Ignore)]
        public SentryDevice Device { get; set; }

        [JsonProperty(PropertyName = "os", NullValueHandling = NullValueHandling.Ignore)]
        public SentryOs Os { get; set; }

        [JsonProperty(PropertyName = "app", NullValueHandling = NullValueHandling.Ignore)]
        public SentryApp App { get; set; }
    }
}
