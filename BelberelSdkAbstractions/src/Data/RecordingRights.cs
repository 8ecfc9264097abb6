/*
 * What a channel allows to record: catch-up, network and local recordings.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class RecordingRights
    {
        public bool IsCatchable { get; set; }

        public bool IsOnDemandNetworkRecording { get; set; }

        public bool IsOnDemandLocalRecording { get; set; }
    }
}
