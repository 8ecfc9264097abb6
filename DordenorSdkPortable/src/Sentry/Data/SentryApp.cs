/*
 * Describes the app for a report: name, version and start time. Its factory fills them from the app settings and SentryUtil.AppStartTime; subclasses
 * can adjust the result by overriding OnCreate.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Portable.Sentry.Utilities;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryApp
    {
        [JsonProperty(PropertyName = "app_name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "app_version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "app_start_time", NullValueHandling = NullValueHandling.Ignore)]
        public DateTimeOffset? StartTime { get; set; }
    }

    public class SentryAppFactory : ISentryAppFactory
    {
        private readonly AppSettings appSettings;

        public SentryAppFactory(AppSettings appSettings)
        {
            this.appSettings = appSettings;
        }

        public SentryApp Create()
        {
            var app = new SentryApp
            {
                Name = this.appSettings?.AppName,
                Version = this.appSettings?.AppVersion,
                StartTime = SentryUtil.AppStartTime == default(DateTimeOffset) ? (DateTimeOffset?)null : SentryUtil.AppStartTime
            };

            return OnCreate(app);
        }

        protected virtual SentryApp OnCreate(SentryApp app)
        {
            return app;
        }
    }
}
