/*
 * Video kinds 0 to 7; Channel, Epg and Dynamic alias Live, TimeShift and Recording alias Catchup,
 * and VoD aliases Vod.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum VideoType
    {
        Catchup,
        Live,
        Vod,
        Trailer,
        Media,
        Tvod,
        NursingPlayer,
        PromoPlayer,
        Channel = Live,
        Epg = Live,
        Dynamic = Live,
        TimeShift = Catchup,
        Recording = Catchup,
        VoD = Vod
    }
}
