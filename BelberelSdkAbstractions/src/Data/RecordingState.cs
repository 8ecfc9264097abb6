/*
 * Recording status of an asset, with Empty as the default value 0.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum RecordingState
    {
        Empty,
        CanBeRecorded,
        IsRecorded,
        IsScheduled
    }
}
