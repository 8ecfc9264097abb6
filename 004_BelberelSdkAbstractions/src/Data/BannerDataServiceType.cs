namespace Belberel.Sdk.Abstractions.Data
{
    public enum BannerDataServiceType
    {
        WithoutContent,
        Prg, 
        Vod,
        Col,
        Ser
    }
}
