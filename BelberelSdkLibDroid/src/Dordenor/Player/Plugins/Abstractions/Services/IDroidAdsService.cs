/*
 * The ads plugin's Android service: wraps content in an ExoPlayer ads source and releases the ad player.
 */
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Ads;

namespace Dordenor.Player.Plugins.Abstractions.Services
{
    public interface IDroidAdsService : IBaseAdsService
    {
        IMediaSource CreateAdsMediaSource(IMediaSource contentSource, string adTagUrl, AdsMediaSource.IMediaSourceFactory mediaSourceFactory);

        void Release();
    }
}
