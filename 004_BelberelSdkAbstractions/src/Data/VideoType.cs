namespace Belberel.Sdk.Abstractions.Data
{
    public enum VideoType
    {
        Catchup,
        Live,
        Vod,
        Trailer,
        Media,
        Recording,
        Tvod,
        NursingPlayer,
        PromoPlayer,
        Channel = Live,
        Epg = Live,
        Dynamic = Live,
        TimeShift = Catchup,
        VoD = Vod
    }
}
