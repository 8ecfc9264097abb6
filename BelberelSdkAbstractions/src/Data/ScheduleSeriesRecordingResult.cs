/*
 * Outcome of ordering a series recording.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class ScheduleSeriesRecordingResult
    {
        public bool Success { get; set; }

        public int RecordingOrderId { get; set; }

        public string MessageCodename { get; set; }
    }
}
