// Stands in for Xamarin.Essentials' DeviceInfo, DevicePlatform, DeviceIdiom and DeviceType: describes this machine.
using System;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public static DevicePlatform Create(string name) => new DevicePlatform(name);

        public bool Equals(DevicePlatform other) => string.Equals(this.name, other.name);

        public override bool Equals(object obj) => obj is DevicePlatform other && this.Equals(other);

        public override int GetHashCode() => this.name?.GetHashCode() ?? 0;

        public override string ToString() => this.name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string name;

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");

        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => string.Equals(this.name, other.name);

        public override bool Equals(object obj) => obj is DeviceIdiom other && this.Equals(other);

        public override int GetHashCode() => this.name?.GetHashCode() ?? 0;

        public override string ToString() => this.name ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static string Name => Environment.MachineName;

        public static string Manufacturer => "Unknown";

        public static string Model => RuntimeInformation.OSDescription;

        public static DeviceType DeviceType => DeviceType.Physical;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;

        public static Version Version => Environment.OSVersion.Version;
    }
}
