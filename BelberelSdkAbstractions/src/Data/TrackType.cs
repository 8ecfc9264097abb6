/*
 * Selectable track categories: Audio 0, Quality 1, Caption 2.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum TrackType
    {
        Audio = 0,
        Quality,
        Caption
    }
}
