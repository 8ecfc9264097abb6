/*
 * What a cast receiver needs to play a Widevine protected DASH stream.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class CastDrmData
    {
        public string WidevineLicenseUrl { get; set; }

        public string WidevineCustomData { get; set; }

        public string MpegDashUrl { get; set; }
    }
}
