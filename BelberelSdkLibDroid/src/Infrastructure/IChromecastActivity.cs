/*
 * Lets an activity report whether Chromecast has been set up.
 */
namespace Belberel.Sdk.Lib.Droid.Infrastructure
{
    public interface IChromecastActivity
    {
        bool IsChromecastSetUp { get; }
    }
}
