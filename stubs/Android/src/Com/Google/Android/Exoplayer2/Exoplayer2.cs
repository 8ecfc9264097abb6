// Stand-in for the ExoPlayer 2.8 binding (Xamarin ExoPlayer): the player core. It decodes nothing; it walks the
// playback states (idle, buffering, ready, and ended when a static manifest's position reaches its duration while
// playing) and reports them to its listeners, keeping a clock for the position. A DASH source's manifest gives the
// duration (a live one its timeshift window, which slides while paused) and the tracks, which it selects as the track
// selector's parameters say and reports back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Com.Google.Android.Exoplayer2.Source;
using Com.Google.Android.Exoplayer2.Source.Dash;
using Com.Google.Android.Exoplayer2.Source.Dash.Manifest;
using Com.Google.Android.Exoplayer2.Trackselection;

namespace Com.Google.Android.Exoplayer2
{
    public sealed class C
    {
        public const int TrackTypeAudio = 1;
        public const int TrackTypeVideo = 2;
        public const int TrackTypeText = 3;
        public const int TypeDash = 0;
        public const int TypeSs = 1;
        public const int TypeHls = 2;
        public const int TypeOther = 3;
        public const long TimeUnset = long.MinValue + 1;

        public static Java.Util.UUID PlayreadyUuid { get; } = new Java.Util.UUID(-7348484286925749626L, -6083546864340672619L);

        public static Java.Util.UUID WidevineUuid { get; } = new Java.Util.UUID(-1301668207276963122L, -6645017420763422227L);

        public static int GenerateAudioSessionIdV21(Context context) => new Random().Next(1, int.MaxValue);
    }

    public interface IPlayer : global::Android.Runtime.IJavaObject
    {
    }

    public interface IExoPlayer : IPlayer
    {
    }

    public interface IRenderersFactory : global::Android.Runtime.IJavaObject
    {
    }

    public interface IPlayerEventListener : global::Android.Runtime.IJavaObject
    {
        void OnPlayerStateChanged(bool playWhenReady, int playbackState);

        void OnTracksChanged(TrackGroupArray trackGroups, TrackSelectionArray trackSelections);

        void OnPositionDiscontinuity(int reason);

        void OnSeekProcessed();
    }

    public class SimpleExoPlayer : Java.Lang.Object, IExoPlayer
    {
        const int StateIdle = 1;
        const int StateBuffering = 2;
        const int StateReady = 3;
        const int StateEnded = 4;
        static readonly int[] RendererTypes = { C.TrackTypeVideo, C.TrackTypeAudio, C.TrackTypeText };
        readonly List<IPlayerEventListener> listeners = new List<IPlayerEventListener>();
        readonly Stopwatch clock = new Stopwatch();
        readonly DefaultTrackSelector trackSelector;
        int state = StateIdle;
        bool playWhenReady;
        long position;
        int positionsSet;
        DateTime positionTime = DateTime.UtcNow;
        DashManifest manifest;
        TrackGroupArray[] rendererGroups = new TrackGroupArray[0];

        internal SimpleExoPlayer(TrackSelector trackSelector)
        {
            this.trackSelector = trackSelector as DefaultTrackSelector;
            if (this.trackSelector != null)
            {
                this.trackSelector.Invalidated = this.SelectTracks;
            }
        }

        public float Volume { get; set; } = 1f;

        public long Duration => this.manifest == null ? C.TimeUnset : this.manifest.Dynamic ? this.manifest.TimeShiftBufferDepthMs : this.manifest.DurationMs;

        // A live window moves on with the clock, so a paused position falls back in it.
        public long CurrentPosition
        {
            get
            {
                var now = this.position + this.clock.ElapsedMilliseconds - (this.manifest?.Dynamic == true ? (long)(DateTime.UtcNow - this.positionTime).TotalMilliseconds : 0);
                return Math.Max(0, this.Duration == C.TimeUnset ? now : Math.Min(now, this.Duration));
            }
        }

        public long ContentPosition => this.CurrentPosition;

        public long BufferedPosition => this.CurrentPosition;

        public int CurrentWindowIndex { get; private set; }

        public bool IsPlayingAd => false;

        public Java.Lang.Object CurrentManifest => this.manifest;

        public TrackGroupArray CurrentTrackGroups { get; private set; } = new TrackGroupArray();

        public TrackSelectionArray CurrentTrackSelections { get; private set; } = new TrackSelectionArray();

        public bool PlayWhenReady
        {
            get => this.playWhenReady;
            set
            {
                if (this.playWhenReady != value)
                {
                    this.playWhenReady = value;
                    this.Report(this.state);
                }
            }
        }

        public int GetRendererType(int index) => RendererTypes[index];

        public void AddListener(IPlayerEventListener listener) => this.listeners.Add(listener);

        public void RemoveListener(IPlayerEventListener listener) => this.listeners.Remove(listener);

        public void AddMetadataOutput(Metadata.IMetadataOutput output)
        {
        }

        public void RemoveMetadataOutput(Metadata.IMetadataOutput output)
        {
        }

        public void SetAudioDebugListener(Audio.IAudioRendererEventListener listener)
        {
        }

        public void RemoveAudioDebugListener(Audio.IAudioRendererEventListener listener)
        {
        }

        public void SetVideoDebugListener(Video.IVideoRendererEventListener listener)
        {
        }

        public void RemoveVideoDebugListener(Video.IVideoRendererEventListener listener)
        {
        }

        public void SeekTo(long positionMs) => this.SeekTo(this.CurrentWindowIndex, positionMs);

        public void SeekTo(int windowIndex, long positionMs)
        {
            this.CurrentWindowIndex = windowIndex;
            this.SetPosition(Math.Max(0, this.Duration == C.TimeUnset ? positionMs : Math.Min(positionMs, this.Duration)));
            this.Each(l => l.OnPositionDiscontinuity(1));
            if (this.state != StateIdle)
            {
                this.Report(StateBuffering);
                this.Report(StateReady);
                this.Each(l => l.OnSeekProcessed());
            }
        }

        public void Prepare(IMediaSource mediaSource, bool resetPosition, bool resetState)
        {
            this.Report(StateBuffering);
            var sources = (mediaSource as MergingMediaSource)?.Sources ?? new[] { mediaSource };
            var dash = sources.OfType<DashMediaSource>().FirstOrDefault();
            this.manifest = dash == null ? null : DashManifest.Load(dash.ManifestUri.ToString());
            var groups = (this.manifest?.TrackGroups ?? new List<TrackGroup>()).Concat(sources.OfType<SingleSampleMediaSource>().Select(s => new TrackGroup(s.Format))).ToList();
            this.rendererGroups = RendererTypes.Select(type => new TrackGroupArray(groups.Where(g => TypeOf(g.GetFormat(0)) == type).ToArray())).ToArray();
            this.CurrentTrackGroups = new TrackGroupArray(this.rendererGroups.SelectMany(r => Enumerable.Range(0, r.Length).Select(r.Get)).ToArray());
            if (resetPosition)
            {
                this.CurrentWindowIndex = 0;
                this.SetPosition(this.manifest?.Dynamic == true ? Math.Max(0, this.Duration - this.manifest.PresentationDelayMs) : 0);
            }

            if (this.trackSelector != null)
            {
                this.trackSelector.CurrentMappedTrackInfo = new MappingTrackSelector.MappedTrackInfo(this.rendererGroups);
            }

            this.SelectTracks();
            this.Report(StateReady);
        }

        public void Release()
        {
            this.Report(StateIdle);
            this.listeners.Clear();
        }

        static int TypeOf(Format format) => Util.MimeTypes.IsVideo(format.SampleMimeType) ? C.TrackTypeVideo : Util.MimeTypes.IsAudio(format.SampleMimeType) ? C.TrackTypeAudio : C.TrackTypeText;

        // Picks a track per renderer as the selector's parameters say (by default the best video, the first audio and
        // no text) and reports the selection to the listeners.
        void SelectTracks()
        {
            var parameters = this.trackSelector?.Parameters ?? new DefaultTrackSelector.ParametersBuilder();
            this.CurrentTrackSelections = new TrackSelectionArray(this.rendererGroups.Select((groups, renderer) =>
            {
                if (groups.Length == 0 || parameters.Disabled.Contains(renderer) || (RendererTypes[renderer] == C.TrackTypeText && !parameters.Overrides.ContainsKey(renderer)))
                {
                    return null;
                }

                if (parameters.Overrides.TryGetValue(renderer, out var selection) && selection.GroupIndex < groups.Length)
                {
                    return new FixedTrackSelection(groups.Get(selection.GroupIndex), selection.Tracks.FirstOrDefault());
                }

                var group = groups.Get(0);
                return new FixedTrackSelection(group, Enumerable.Range(0, group.Length).OrderByDescending(i => group.GetFormat(i).Height).First());
            }).ToArray());
            this.Each(l => l.OnTracksChanged(this.CurrentTrackGroups, this.CurrentTrackSelections));
        }

        void SetPosition(long positionMs)
        {
            this.position = positionMs;
            this.positionTime = DateTime.UtcNow;
            this.clock.Reset();
            var set = ++this.positionsSet;
            if (this.state == StateReady && this.playWhenReady)
            {
                this.clock.Start();
                if (this.manifest?.Dynamic == false && this.Duration != C.TimeUnset)
                {
                    Task.Delay(TimeSpan.FromMilliseconds(this.Duration - positionMs)).ContinueWith(t =>
                    {
                        if (set == this.positionsSet)
                        {
                            this.Report(StateEnded);
                        }
                    });
                }
            }
        }

        void Report(int newState)
        {
            this.state = newState;
            this.SetPosition(this.CurrentPosition);
            this.Each(l => l.OnPlayerStateChanged(this.playWhenReady, newState));
        }

        void Each(Action<IPlayerEventListener> call)
        {
            foreach (var listener in this.listeners.ToArray())
            {
                call(listener);
            }
        }
    }

    public sealed class ExoPlayerFactory
    {
        public static SimpleExoPlayer NewSimpleInstance(IRenderersFactory renderersFactory, TrackSelector trackSelector) => new SimpleExoPlayer(trackSelector);
    }

    public class DefaultRenderersFactory : Java.Lang.Object, IRenderersFactory
    {
        public const int ExtensionRendererModeOff = 0;

        public DefaultRenderersFactory(Context context, Drm.IDrmSessionManager drmSessionManager, int extensionRendererMode)
        {
        }
    }

    public sealed class Format : Java.Lang.Object
    {
        public const int NoValue = -1;

        public string Id { get; internal set; }

        public string SampleMimeType { get; internal set; }

        public string Language { get; internal set; }

        public int Bitrate { get; internal set; } = NoValue;

        public int Width { get; internal set; } = NoValue;

        public int Height { get; internal set; } = NoValue;

        public int ChannelCount { get; internal set; } = NoValue;

        public int SampleRate { get; internal set; } = NoValue;

        public static Format CreateTextSampleFormat(string id, string sampleMimeType, int selectionFlags, string language) => new Format { Id = id, SampleMimeType = sampleMimeType, Language = language };
    }

    public abstract class Timeline : Java.Lang.Object
    {
    }

    public sealed class PlaybackParameters : Java.Lang.Object
    {
    }

    public sealed class ExoPlaybackException : Java.Lang.Exception
    {
        public ExoPlaybackException(Java.Lang.Throwable cause) : base(cause)
        {
        }
    }

    public class ParserException : Java.IO.IOException
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Audio
{
    public interface IAudioRendererEventListener : global::Android.Runtime.IJavaObject
    {
    }

    public class AudioSinkInitializationException : Java.Lang.Exception
    {
    }

    public class AudioSinkWriteException : Java.Lang.Exception
    {
    }

    public sealed class DefaultAudioSink : Java.Lang.Object
    {
        public sealed class InvalidAudioTrackTimestampException : Java.Lang.RuntimeException
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.Video
{
    public interface IVideoRendererEventListener : global::Android.Runtime.IJavaObject
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Metadata
{
    public interface IMetadataOutput : global::Android.Runtime.IJavaObject
    {
    }
}

namespace Com.Google.Android.Exoplayer2.Mediacodec
{
    public abstract class MediaCodecRenderer : Java.Lang.Object
    {
        public class DecoderInitializationException : Java.Lang.Exception
        {
        }
    }

    public sealed class MediaCodecUtil
    {
        public class DecoderQueryException : Java.Lang.Exception
        {
        }
    }
}

namespace Com.Google.Android.Exoplayer2.UI
{
    public class PlayerView : global::Android.Widget.FrameLayout
    {
        public PlayerView(Context context) : base(context)
        {
        }

        public bool UseController { get; set; } = true;

        public IPlayer Player { get; set; }
    }
}
