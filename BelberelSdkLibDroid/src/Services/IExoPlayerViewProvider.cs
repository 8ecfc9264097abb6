/*
 * Supplies the ExoPlayer PlayerView that displays playback.
 */
using Com.Google.Android.Exoplayer2.UI;

namespace Belberel.Sdk.Lib.Droid.Services
{
    public interface IExoPlayerViewProvider
    {
        PlayerView GetExoPlayerView();
    }
}
