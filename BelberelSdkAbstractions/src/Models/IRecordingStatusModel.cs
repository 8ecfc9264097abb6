/*
 * Recorded, scheduled and can-record flags, plus the recording type, network or local.
 */
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IRecordingStatusModel
    {
        bool IsRecorded { get; set; }

        bool IsScheduled { get; set; }

        bool CanRecord { get; set; }

        RecordingType RecordingType { get; set; }
    }
}
