/*
 * Exposes two read-only flags: whether rooted devices are allowed, and whether the device is
 * allowed.
 */
namespace Belberel.Sdk.Abstractions.Services
{
    public interface IRootService
    {
        bool AreRootedDevicesAllowed { get; }
        bool IsDeviceAllowed { get; }
    }
}
