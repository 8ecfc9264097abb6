/*
 * One step the app took before a report: category, kind, level, message and data, written under the crash-report JSON keys.
 */
using System;
using System.Collections.Generic;
using Dordenor.Sdk.Portable.Sentry.Serialization;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class Breadcrumb
    {
        public Breadcrumb(string category, BreadcrumbType type = BreadcrumbType.Navigation)
        {
            this.Category = category;
            this.Type = type;
            this.Timestamp = DateTime.UtcNow;
        }

        [JsonProperty(PropertyName = "timestamp")]
        public DateTime Timestamp { get; }

        [JsonProperty(PropertyName = "category")]
        public string Category { get; }

        [JsonProperty(PropertyName = "type")]
        [JsonConverter(typeof(LowerInvariantStringEnumConverter))]
        public BreadcrumbType Type { get; }

        [JsonProperty(PropertyName = "level")]
        [JsonConverter(typeof(LowerInvariantStringEnumConverter))]
        public BreadcrumbLevel Level { get; set; } = BreadcrumbLevel.Info;

        [JsonProperty(PropertyName = "message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, string> Data { get; set; }
    }
}
