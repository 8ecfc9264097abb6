/*
 * DRM facts of an Android device: the Widevine security level and the DRM engines on board.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IDroidDrmDeviceInfo
    {
        string WidevineSecurityLevel { get; }

        string[] DrmEngines { get; }
    }
}
