/*
 * The platform codename the backend knows this device by.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDevicePlatform
    {
        string PlatformCodename { get; }
    }
}
