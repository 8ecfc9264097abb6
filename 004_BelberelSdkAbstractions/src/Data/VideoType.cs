namespace Belberel.Sdk.Abstractions.Data
{
    public enum VideoType
    {
        Catchup,
        Live,
        Vod,
        Trailer
    }
}
