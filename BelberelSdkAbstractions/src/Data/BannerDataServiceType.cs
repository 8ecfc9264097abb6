/*
 * Banner service kinds numbered 0 to 4; each descriptive alias, such as ChannelBanner, shares the
 * value of one short member.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum BannerDataServiceType
    {
        WithoutContent,
        Prg, 
        Vod,
        Col,
        Ser,
        None = WithoutContent,
        ChannelBanner = Prg,
        MovieBanner = Vod,
        CollectionBanner = Col,
        SerieBanner = Ser
    }
}
