/*
 * Describes the operating system for a report. Its factory fills name, version and rooted state
 * from the device information resolved out of the app container. Subclasses can adjust the result
 * by overriding OnCreate, which runs last on every Create call.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryOs
    {
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "build", NullValueHandling = NullValueHandling.Ignore)]
        public string Build { get; set; }

        [JsonProperty(PropertyName = "kernel_version", NullValueHandling = NullValueHandling.Ignore)]
        public string KernelVersion { get; set; }

        /// <summary>
        /// Being a non-nullable bool, this is always written, as false when never set.
        /// </summary>
        [JsonProperty(PropertyName = "rooted", NullValueHandling = NullValueHandling.Ignore)]
        public bool Rooted { get; set; }
    }

    public class SentryOsFactory : ISentryOsFactory
    {
        public SentryOs Create()
        {
            SentryOs os = new SentryOs();

            // Without a container the result is an empty SentryOs. Build and KernelVersion are
            // never filled here.
            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var deviceInfo = scope.Resolve<IDeviceInfo>();

                    os.Name = deviceInfo.Platform.ToString();
                    os.Version = deviceInfo.Version.ToString();
                    os.Rooted = deviceInfo.IsRooted;
                }
            }

            return OnCreate(os);
        }

        protected virtual SentryOs OnCreate(SentryOs os)
        {
            return os;
        }
    }
}
