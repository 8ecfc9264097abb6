namespace Belberel.Sdk.Abstractions.Data
{
    /// <summary>
    /// Play button variants, explicitly numbered 0 to 7, with None as 0.
    /// </summary>
    public enum PlayButtonType
    {
        None = 0,
        Past = 1,
        Live = 2,
        Vod = 3,
        PastWatching = 4,
        LiveWatching = 5,
        VodWatching = 6,
        Unavailable = 7
    }
}
