/*
 * Where casting starts: progress in seconds and the time-shift offset.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class CastStartPositionData
    {
        public int Progress { get; set; }

        public int TimeshiftOffsetSeconds { get; set; }
    }
}
