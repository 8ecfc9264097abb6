// Stand-in for the ExoPlayer 2.8 binding (Xamarin ExoPlayer): data sources and utilities.
using Android.Content;

namespace Com.Google.Android.Exoplayer2.Upstream
{
    public interface IDataSourceFactory : global::Android.Runtime.IJavaObject
    {
    }

    public interface IHttpDataSourceFactory : IDataSourceFactory
    {
    }

    public interface IBandwidthMeter : global::Android.Runtime.IJavaObject
    {
    }

    public interface ITransferListener : global::Android.Runtime.IJavaObject
    {
    }

    public sealed class DefaultBandwidthMeter : Java.Lang.Object, IBandwidthMeter, ITransferListener
    {
    }

    public sealed class DefaultHttpDataSourceFactory : Java.Lang.Object, IHttpDataSourceFactory
    {
        public DefaultHttpDataSourceFactory(string userAgent, ITransferListener listener)
        {
        }
    }

    public sealed class DefaultDataSourceFactory : Java.Lang.Object, IDataSourceFactory
    {
        public DefaultDataSourceFactory(Context context, ITransferListener listener, IDataSourceFactory baseDataSourceFactory)
        {
        }
    }

    public class HttpDataSourceInvalidResponseCodeException : Java.IO.IOException
    {
        public HttpDataSourceInvalidResponseCodeException(int responseCode) : base("Response code: " + responseCode)
        {
            this.ResponseCode = responseCode;
        }

        public int ResponseCode { get; }
    }

    public sealed class AssetDataSource
    {
        public class AssetDataSourceException : Java.IO.IOException
        {
        }
    }

    public sealed class ContentDataSource
    {
        public class ContentDataSourceException : Java.IO.IOException
        {
        }
    }

    public sealed class FileDataSource
    {
        public class FileDataSourceException : Java.IO.IOException
        {
        }
    }

    public sealed class Loader
    {
        public class UnexpectedLoaderException : Java.IO.IOException
        {
        }
    }

    public sealed class UdpDataSource
    {
        public class UdpDataSourceException : Java.IO.IOException
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Upstream.Cache
{
    public sealed class CacheDataSink
    {
        public class CacheDataSinkException : Java.IO.IOException
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Util
{
    public sealed class Util
    {
        public static string GetUserAgent(Context context, string applicationName) => applicationName + " (Linux; Android) ExoPlayerLib/2.8";

        public static int InferContentType(global::Android.Net.Uri uri) => InferContentType(uri.ToString().Split('?')[0]);

        public static int InferContentType(string fileName)
        {
            var name = fileName.ToLowerInvariant();
            return name.EndsWith(".mpd") ? C.TypeDash
                : name.EndsWith(".m3u8") ? C.TypeHls
                : name.EndsWith(".ism") || name.EndsWith(".isml") || name.EndsWith("/manifest") ? C.TypeSs
                : C.TypeOther;
        }
    }

    public sealed class MimeTypes
    {
        public static bool IsAudio(string mimeType) => mimeType?.StartsWith("audio/") == true;

        public static bool IsVideo(string mimeType) => mimeType?.StartsWith("video/") == true;
    }

    public sealed class PriorityTaskManager
    {
        public class PriorityTooLowException : Java.IO.IOException
        {
        }
    }
}
