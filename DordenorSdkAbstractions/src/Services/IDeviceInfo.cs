/*
 * Facts about the device, read once by Initialize.
 */
using System;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDeviceInfo
    {
        void Initialize();

        string DeviceName { get; }

        string Manufacturer { get; }

        DeviceType DeviceType { get; }

        bool IsRooted { get; }

        string Model { get; }

        string Id { get; }

        DevicePlatform Platform { get; }

        DeviceIdiom Idiom { get; }

        Version Version { get; }
    }
}
