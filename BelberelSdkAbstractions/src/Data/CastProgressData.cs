/*
 * Progress and duration of the media on the cast device, in seconds.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class CastProgressData
    {
        public long Progress { get; set; }

        public long Duration { get; set; }
    }
}
