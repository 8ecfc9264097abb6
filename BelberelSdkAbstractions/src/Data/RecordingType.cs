/*
 * Recording kinds: NetworkPVR is 0 and LocalPVR is 1.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum RecordingType
    {
        NetworkPVR,
        LocalPVR
    }
}
