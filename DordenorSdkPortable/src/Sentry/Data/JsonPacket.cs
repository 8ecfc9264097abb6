/*
 * The crash-report payload built from one event: ids, level, texts, tags, exceptions, breadcrumbs, contexts and user, written under the store
 * endpoint's JSON keys; "extra" holds the event's own extra and the Data entries of each exception in its chain. ToString gives the JSON
 * without null values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dordenor.Sdk.Portable.Sentry.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class JsonPacket
    {
        public JsonPacket(string project, SentryEvent @event)
        {
            this.EventID = Guid.NewGuid().ToString("n");
            this.Project = project;
            this.TimeStamp = DateTime.UtcNow;
            this.Logger = "Xamarin.Forms";
            this.Level = @event.Level;
            this.Message = @event.Message;
            this.Tags = @event.Tags;
            var extra = @event.Extra == null ? new JObject() : JObject.FromObject(@event.Extra);
            this.Fingerprint = @event.Fingerprint;

            if (@event.Breadcrumbs != null && @event.Breadcrumbs.Any())
            {
                this.Breadcrumbs = new SentryValues<Breadcrumb>(@event.Breadcrumbs);
            }

            var exceptions = new List<SentryException>();
            for (var exception = @event.Exception; exception != null; exception = exception.InnerException)
            {
                exceptions.Insert(0, new SentryException(exception));
                foreach (DictionaryEntry entry in exception.Data)
                {
                    extra[entry.Key.ToString()] = entry.Value == null ? null : JToken.FromObject(entry.Value);
                }
            }

            this.Extra = extra.HasValues ? extra : null;

            if (exceptions.Any())
            {
                this.Exceptions = new SentryValues<SentryException>(exceptions);
                this.Culprit = exceptions.Last().Stacktrace?.Frames?.FirstOrDefault()?.ToString();
            }
        }

        [JsonProperty(PropertyName = "event_id")]
        public string EventID { get; set; }

        [JsonProperty(PropertyName = "project")]
        public string Project { get; set; }

        [JsonProperty(PropertyName = "timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty(PropertyName = "level")]
        [JsonConverter(typeof(LowerInvariantStringEnumConverter))]
        public ErrorLevel Level { get; set; }

        [JsonProperty(PropertyName = "logger")]
        public string Logger { get; set; }

        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }

        [JsonProperty(PropertyName = "release")]
        public string Release { get; set; }

        [JsonProperty(PropertyName = "environment")]
        public string Environment { get; set; }

        [JsonProperty(PropertyName = "server_name")]
        public string ServerName { get; set; }

        [JsonProperty(PropertyName = "culprit")]
        public string Culprit { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IDictionary<string, string> Tags { get; set; }

        [JsonProperty(PropertyName = "extra")]
        public object Extra { get; set; }

        [JsonProperty(PropertyName = "fingerprint")]
        public IList<string> Fingerprint { get; set; }

        [JsonProperty(PropertyName = "exception")]
        public SentryValues<SentryException> Exceptions { get; set; }

        [JsonProperty(PropertyName = "breadcrumbs")]
        public SentryValues<Breadcrumb> Breadcrumbs { get; set; }

        [JsonProperty(PropertyName = "contexts")]
        public SentryContexts Contexts { get; set; } = new SentryContexts();

        [JsonProperty(PropertyName = "user")]
        public SentryUser User { get; set; }

        [JsonProperty(PropertyName = "modules")]
        public IDictionary<string, string> Modules { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        }
    }
}
