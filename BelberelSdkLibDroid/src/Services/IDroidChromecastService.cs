/*
 * Android Chromecast service that can also create a MediaRouteButton for picking devices.
 */
using Android.Support.V7.App;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Lib.Droid.Services
{
    public interface IDroidChromecastService : IChromecastService
    {
        MediaRouteButton CreateMediaRouteButton();
    }
}
