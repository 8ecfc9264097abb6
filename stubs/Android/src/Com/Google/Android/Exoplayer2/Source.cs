// Stand-in for the ExoPlayer 2.8 binding (Xamarin ExoPlayer): media sources, track selection and DRM. Sources only
// carry what they were built from; there is no loading.
using System.Collections.Generic;
using Android.OS;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Dash;
using Com.Google.Android.Exoplayer2.Upstream;

namespace Com.Google.Android.Exoplayer2.Source
{
    public interface IMediaSource : global::Android.Runtime.IJavaObject
    {
    }

    public interface IMediaSourceEventListener : global::Android.Runtime.IJavaObject
    {
    }

    public class ConcatenatingMediaSource : Java.Lang.Object, IMediaSource
    {
        public ConcatenatingMediaSource(params IMediaSource[] mediaSources)
        {
        }
    }

    public class MergingMediaSource : Java.Lang.Object, IMediaSource
    {
        public MergingMediaSource(params IMediaSource[] mediaSources)
        {
        }
    }

    public class SingleSampleMediaSource : Java.Lang.Object, IMediaSource
    {
        public SingleSampleMediaSource(global::Android.Net.Uri uri, IDataSourceFactory dataSourceFactory, Format format, long durationUs)
        {
        }
    }

    public sealed class ExtractorMediaSource : Java.Lang.Object, IMediaSource
    {
        public sealed class Factory : Java.Lang.Object
        {
            public Factory(IDataSourceFactory dataSourceFactory)
            {
            }

            public ExtractorMediaSource CreateMediaSource(global::Android.Net.Uri uri) => new ExtractorMediaSource();
        }
    }

    public sealed class TrackGroup : Java.Lang.Object
    {
        readonly Format[] formats;

        public TrackGroup(params Format[] formats)
        {
            this.formats = formats;
        }

        public int Length => this.formats.Length;

        public Format GetFormat(int index) => this.formats[index];
    }

    public sealed class TrackGroupArray : Java.Lang.Object
    {
        readonly TrackGroup[] groups;

        public TrackGroupArray(params TrackGroup[] groups)
        {
            this.groups = groups;
        }

        public int Length => this.groups.Length;

        public TrackGroup Get(int index) => this.groups[index];
    }

    public sealed class BehindLiveWindowException : Java.IO.IOException
    {
    }

    public class UnrecognizedInputFormatException : ParserException
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Ads
{
    public sealed class AdsMediaSource : Java.Lang.Object, IMediaSource
    {
        public interface IMediaSourceFactory : global::Android.Runtime.IJavaObject
        {
            IMediaSource CreateMediaSource(global::Android.Net.Uri uri);

            int[] GetSupportedTypes();
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Dash
{
    public interface IDashChunkSourceFactory : global::Android.Runtime.IJavaObject
    {
    }

    public sealed class DashMediaSource : Java.Lang.Object, IMediaSource
    {
        public DashMediaSource(global::Android.Net.Uri manifestUri, IDataSourceFactory manifestDataSourceFactory, IDashChunkSourceFactory chunkSourceFactory, Handler eventHandler, IMediaSourceEventListener eventListener)
        {
        }
    }

    public class DefaultDashChunkSource : Java.Lang.Object
    {
        public sealed class Factory : Java.Lang.Object, IDashChunkSourceFactory
        {
            public Factory(IDataSourceFactory dataSourceFactory)
            {
            }
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Source.Dash.Manifest
{
    public class DashManifest : Java.Lang.Object
    {
        public long SuggestedPresentationDelayMs { get; } = C.TimeUnset;
    }
}

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    public interface ITrackSelectionFactory : global::Android.Runtime.IJavaObject
    {
    }

    public abstract class TrackSelector : Java.Lang.Object
    {
    }

    public sealed class TrackSelectionArray : Java.Lang.Object
    {
    }

    public abstract class MappingTrackSelector : TrackSelector
    {
        public MappedTrackInfo CurrentMappedTrackInfo { get; } = new MappedTrackInfo();

        public sealed class MappedTrackInfo : Java.Lang.Object
        {
            public int Length => 0;

            public TrackGroupArray GetTrackGroups(int rendererIndex) => new TrackGroupArray();
        }
    }

    public class DefaultTrackSelector : MappingTrackSelector
    {
        public DefaultTrackSelector(ITrackSelectionFactory adaptiveTrackSelectionFactory)
        {
        }

        public ParametersBuilder BuildUponParameters() => new ParametersBuilder();

        public void SetParameters(ParametersBuilder parametersBuilder)
        {
        }

        public void SetTunnelingAudioSessionId(int tunnelingAudioSessionId)
        {
        }

        public sealed class ParametersBuilder : Java.Lang.Object
        {
            public ParametersBuilder SetRendererDisabled(int rendererIndex, bool disabled) => this;

            public ParametersBuilder ClearSelectionOverrides(int rendererIndex) => this;

            public ParametersBuilder SetSelectionOverride(int rendererIndex, TrackGroupArray groups, SelectionOverride @override) => this;
        }

        public sealed class SelectionOverride : Java.Lang.Object
        {
            public SelectionOverride(int groupIndex, params int[] tracks)
            {
            }
        }
    }

    public class AdaptiveTrackSelection : Java.Lang.Object
    {
        public sealed class Factory : Java.Lang.Object, ITrackSelectionFactory
        {
            public Factory(IBandwidthMeter bandwidthMeter)
            {
            }
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Drm
{
    public interface IDrmSessionManager : global::Android.Runtime.IJavaObject
    {
    }

    public interface IExoMediaDrm : global::Android.Runtime.IJavaObject
    {
    }

    public interface IMediaDrmCallback : global::Android.Runtime.IJavaObject
    {
    }

    public interface IDefaultDrmSessionEventListener : global::Android.Runtime.IJavaObject
    {
    }

    public class DefaultDrmSessionManager : Java.Lang.Object, IDrmSessionManager
    {
        public DefaultDrmSessionManager(Java.Util.UUID uuid, IExoMediaDrm mediaDrm, IMediaDrmCallback callback, IDictionary<string, string> optionalKeyRequestParameters, Handler eventHandler, IDefaultDrmSessionEventListener eventListener)
        {
        }
    }

    public sealed class FrameworkMediaDrm : Java.Lang.Object, IExoMediaDrm
    {
        public static FrameworkMediaDrm NewInstance(Java.Util.UUID uuid) => new FrameworkMediaDrm();
    }

    public class HttpMediaDrmCallback : Java.Lang.Object, IMediaDrmCallback
    {
        readonly Dictionary<string, string> keyRequestProperties = new Dictionary<string, string>();

        public HttpMediaDrmCallback(string defaultLicenseUrl, IHttpDataSourceFactory dataSourceFactory)
        {
        }

        public void SetKeyRequestProperty(string name, string value) => this.keyRequestProperties[name] = value;
    }

    public sealed class UnsupportedDrmException : Java.Lang.Exception
    {
        public UnsupportedDrmException(int reason)
        {
            this.Reason = reason;
        }

        public int Reason { get; }
    }

    public sealed class KeysExpiredException : Java.Lang.Exception
    {
    }
}
