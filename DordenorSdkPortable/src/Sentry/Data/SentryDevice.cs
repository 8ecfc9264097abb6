/*
 * Describes the device for a report. Its factory fills name, model, manufacturer and idiom from the device information resolved out of the app
 * container; subclasses can adjust the result by overriding OnCreate.
 */
using Autofac;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Sentry.Data
{
    public class SentryDevice
    {
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "model", NullValueHandling = NullValueHandling.Ignore)]
        public string Model { get; set; }

        [JsonProperty(PropertyName = "manufacturer", NullValueHandling = NullValueHandling.Ignore)]
        public string Manufacturer { get; set; }

        [JsonProperty(PropertyName = "family", NullValueHandling = NullValueHandling.Ignore)]
        public string Family { get; set; }
    }

    public class SentryDeviceFactory : ISentryDeviceFactory
    {
        public SentryDevice Create()
        {
            var device = new SentryDevice();

            if (AppContainer.Container != null)
            {
                using (var scope = AppContainer.Container.BeginLifetimeScope())
                {
                    var deviceInfo = scope.Resolve<IDeviceInfo>();

                    device.Name = deviceInfo.DeviceName;
                    device.Model = deviceInfo.Model;
                    device.Manufacturer = deviceInfo.Manufacturer;
                    device.Family = deviceInfo.Idiom.ToString();
                }
            }

            return OnCreate(device);
        }

        protected virtual SentryDevice OnCreate(SentryDevice device)
        {
            return device;
        }
    }
}
