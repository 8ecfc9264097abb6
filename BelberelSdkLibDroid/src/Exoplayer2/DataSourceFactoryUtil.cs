/*
 * Builds ExoPlayer data source factories with the app's user agent, optionally reporting transfers to a bandwidth meter.
 */
using Android.Content;
using Com.Google.Android.Exoplayer2.Upstream;

namespace Belberel.Sdk.Lib.Droid.Exoplayer2
{
    public class DataSourceFactoryUtil
    {
        private readonly Context context;
        private readonly string userAgent;

        public DataSourceFactoryUtil(string userAgentAppName, Context context)
        {
            this.context = context;
            this.userAgent = Com.Google.Android.Exoplayer2.Util.Util.GetUserAgent(context, userAgentAppName);
        }

        public IDataSourceFactory BuildDataSourceFactory(DefaultBandwidthMeter bandwidthMeter)
        {
            return new DefaultDataSourceFactory(this.context, bandwidthMeter, this.BuildHttpDataSourceFactory(bandwidthMeter));
        }

        public IHttpDataSourceFactory BuildHttpDataSourceFactory(DefaultBandwidthMeter bandwidthMeter)
        {
            return new DefaultHttpDataSourceFactory(this.userAgent, bandwidthMeter);
        }
    }
}
