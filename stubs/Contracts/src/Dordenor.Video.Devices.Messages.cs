// Stand-in for the backend's Dordenor.Video.Devices.Messages contracts: data shapes with the members the SDKs use.
using System;
using System.Collections.Generic;

namespace Dordenor.Video.Devices.Messages
{
    public class DeviceResult
    {
        public int Id { get; set; }

        public string ExternalId { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public DeviceTypeResult DeviceType { get; set; }

        public GeneralDeviceType GeneralDeviceType { get; set; }

        public DateTimeOffset CreateDate { get; set; }

        public class DeviceTypeResult
        {
            public string OperatingSystem { get; set; }

            public string VersionOs { get; set; }
        }
    }

    public class GetDevicesArgs
    {
        public DeviceFlags DeviceFlags { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class GetDevicesResponse : Dordenor.Common.ServiceResponse
    {
        public List<DeviceResult> Devices { get; set; }
    }

    public class RegisterDeviceArgs
    {
        public ConnectionType ConnectionType { get; set; }

        public string DeviceKey { get; set; }

        public string DeviceName { get; set; }

        public GeneralDeviceType GeneralDeviceType { get; set; }

        public bool IsJailbreakOrRooted { get; set; }

        public string Model { get; set; }

        public string OperatingSystem { get; set; }

        public string VersionOs { get; set; }

        public string PushToken { get; set; }

        public string UserToken { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class RegisterDeviceResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class RemoveDeviceArgs
    {
        public string DeviceKey { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class RemoveDeviceResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class ReplaceDeviceArgs : RegisterDeviceArgs
    {
        public string DeviceToReplaceKey { get; set; }
    }

    public class ReplaceDeviceResponse : Dordenor.Common.ServiceResponse
    {
    }

    public class SetPushTokenArgs
    {
        public string DeviceKey { get; set; }

        public string PushToken { get; set; }

        public string Token { get; set; }

        public string PlatformCodename { get; set; }
    }

    public class SetPushTokenResponse : Dordenor.Common.ServiceResponse
    {
    }

    public enum GeneralDeviceType
    {
        Unknown = 0,
        Desktop = 2,
        Phone = 3,
        Tablet = 1,
        None = Unknown
    }

    public enum ConnectionType
    {
        Unknown,
        WiFi,
        Cellular
    }

    public enum DeviceFlags
    {
        WithPushInformation
    }
}
