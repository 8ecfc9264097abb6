// Stand-in for the ExoPlayer 2.8 binding (Xamarin ExoPlayer): media sources, the DASH manifest (loaded over HTTP and
// parsed for its timing and adaptation sets), track selection and DRM. Sources only carry what they were built from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Xml.Linq;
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
            this.Sources = mediaSources;
        }

        internal IMediaSource[] Sources { get; }
    }

    public class SingleSampleMediaSource : Java.Lang.Object, IMediaSource
    {
        public SingleSampleMediaSource(global::Android.Net.Uri uri, IDataSourceFactory dataSourceFactory, Format format, long durationUs)
        {
            this.Format = format;
        }

        internal Format Format { get; }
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
            this.ManifestUri = manifestUri;
        }

        internal global::Android.Net.Uri ManifestUri { get; }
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
        public long SuggestedPresentationDelayMs { get; private set; } = C.TimeUnset;

        public bool Dynamic { get; private set; }

        public long DurationMs { get; private set; } = C.TimeUnset;

        public long TimeShiftBufferDepthMs { get; private set; } = C.TimeUnset;

        // The live edge lies this far behind the window's end (ExoPlayer's default when the manifest names none).
        internal long PresentationDelayMs => this.SuggestedPresentationDelayMs == C.TimeUnset ? 30000 : this.SuggestedPresentationDelayMs;

        // One group a video, audio or text adaptation set, one format a representation.
        internal List<TrackGroup> TrackGroups { get; } = new List<TrackGroup>();

        // Loads and parses the manifest at the url; null when it cannot be had.
        internal static DashManifest Load(string url)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    return Parse(XDocument.Parse(client.GetStringAsync(url).GetAwaiter().GetResult()).Root);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        static DashManifest Parse(XElement mpd)
        {
            long Ms(string duration) => duration == null ? C.TimeUnset : (long)XmlConvert.ToTimeSpan(duration).TotalMilliseconds;
            var manifest = new DashManifest
            {
                Dynamic = (string)mpd.Attribute("type") == "dynamic",
                DurationMs = Ms((string)mpd.Attribute("mediaPresentationDuration")),
                TimeShiftBufferDepthMs = Ms((string)mpd.Attribute("timeShiftBufferDepth")),
                SuggestedPresentationDelayMs = Ms((string)mpd.Attribute("suggestedPresentationDelay")),
            };
            foreach (var set in mpd.Descendants().Where(e => e.Name.LocalName == "AdaptationSet"))
            {
                var type = (string)set.Attribute("contentType") ?? ((string)set.Attribute("mimeType"))?.Split('/')[0];
                var formats = set.Elements().Where(e => e.Name.LocalName == "Representation").Select(r => new Format
                {
                    Id = (string)r.Attribute("id"),
                    SampleMimeType = type == "video" ? "video/avc" : type == "audio" ? "audio/mp4a-latm" : (string)set.Attribute("mimeType") ?? "application/ttml+xml",
                    Language = (string)set.Attribute("lang"),
                    Bitrate = (int?)r.Attribute("bandwidth") ?? Format.NoValue,
                    Width = (int?)r.Attribute("width") ?? Format.NoValue,
                    Height = (int?)r.Attribute("height") ?? Format.NoValue,
                    ChannelCount = type == "audio" ? 2 : Format.NoValue,
                    SampleRate = (int?)r.Attribute("audioSamplingRate") ?? Format.NoValue,
                }).ToArray();
                if (formats.Length > 0)
                {
                    manifest.TrackGroups.Add(new TrackGroup(formats));
                }
            }

            return manifest;
        }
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

    public interface ITrackSelection : global::Android.Runtime.IJavaObject
    {
        TrackGroup TrackGroup { get; }

        Format SelectedFormat { get; }
    }

    public sealed class FixedTrackSelection : Java.Lang.Object, ITrackSelection
    {
        public FixedTrackSelection(TrackGroup group, int track)
        {
            this.TrackGroup = group;
            this.SelectedFormat = group.GetFormat(track);
        }

        public TrackGroup TrackGroup { get; }

        public Format SelectedFormat { get; }
    }

    // The selection of each renderer, null where it plays nothing.
    public sealed class TrackSelectionArray : Java.Lang.Object
    {
        readonly ITrackSelection[] selections;

        public TrackSelectionArray(params ITrackSelection[] selections)
        {
            this.selections = selections;
        }

        public int Length => this.selections.Length;

        public ITrackSelection Get(int index) => this.selections[index];
    }

    public abstract class MappingTrackSelector : TrackSelector
    {
        public MappedTrackInfo CurrentMappedTrackInfo { get; internal set; } = new MappedTrackInfo(new TrackGroupArray[0]);

        public sealed class MappedTrackInfo : Java.Lang.Object
        {
            readonly TrackGroupArray[] rendererTrackGroups;

            internal MappedTrackInfo(TrackGroupArray[] rendererTrackGroups)
            {
                this.rendererTrackGroups = rendererTrackGroups;
            }

            public int Length => this.rendererTrackGroups.Length;

            public TrackGroupArray GetTrackGroups(int rendererIndex) => this.rendererTrackGroups[rendererIndex];
        }
    }

    public class DefaultTrackSelector : MappingTrackSelector
    {
        public DefaultTrackSelector(ITrackSelectionFactory adaptiveTrackSelectionFactory)
        {
        }

        internal ParametersBuilder Parameters { get; private set; } = new ParametersBuilder();

        // The player re-selects its tracks when the parameters change.
        internal Action Invalidated { get; set; }

        public ParametersBuilder BuildUponParameters() => new ParametersBuilder(this.Parameters);

        public void SetParameters(ParametersBuilder parametersBuilder)
        {
            this.Parameters = new ParametersBuilder(parametersBuilder);
            this.Invalidated?.Invoke();
        }

        public void SetTunnelingAudioSessionId(int tunnelingAudioSessionId)
        {
        }

        public sealed class ParametersBuilder : Java.Lang.Object
        {
            internal ParametersBuilder(ParametersBuilder from = null)
            {
                this.Disabled = new HashSet<int>(from?.Disabled ?? Enumerable.Empty<int>());
                this.Overrides = new Dictionary<int, SelectionOverride>(from?.Overrides ?? new Dictionary<int, SelectionOverride>());
            }

            internal HashSet<int> Disabled { get; }

            internal Dictionary<int, SelectionOverride> Overrides { get; }

            public ParametersBuilder SetRendererDisabled(int rendererIndex, bool disabled)
            {
                if (disabled)
                {
                    this.Disabled.Add(rendererIndex);
                }
                else
                {
                    this.Disabled.Remove(rendererIndex);
                }

                return this;
            }

            public ParametersBuilder ClearSelectionOverrides(int rendererIndex)
            {
                this.Overrides.Remove(rendererIndex);
                return this;
            }

            public ParametersBuilder SetSelectionOverride(int rendererIndex, TrackGroupArray groups, SelectionOverride @override)
            {
                this.Overrides[rendererIndex] = @override;
                return this;
            }
        }

        public sealed class SelectionOverride : Java.Lang.Object
        {
            public SelectionOverride(int groupIndex, params int[] tracks)
            {
                this.GroupIndex = groupIndex;
                this.Tracks = tracks;
            }

            public int GroupIndex { get; }

            public int[] Tracks { get; }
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
