/*
 * Outcome of scheduling a recording: success, the new recording and, on a conflict, the recordings in the way.
 */
using System.Collections.Generic;
using Dordenor.Video.Pvr.Messages;

namespace Belberel.Sdk.Abstractions.Data
{
    public class ScheduleRecordingResult
    {
        public bool Success { get; set; }

        public int? RecordingId { get; set; }

        public int RecordingOrderId { get; set; }

        public string MessageCodename { get; set; }

        public List<ConflictingRecording> ConflictingRecordings { get; set; }
    }
}
