// Stand-in for the ExoPlayer 2.8 binding (Xamarin ExoPlayer): the player core. It decodes nothing; it walks the
// playback states (idle, buffering, ready) and reports them to its listeners, keeping a clock for the position.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.Content;
using Com.Google.Android.Exoplayer2.Source;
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
        static readonly int[] RendererTypes = { C.TrackTypeVideo, C.TrackTypeAudio, C.TrackTypeText };
        readonly List<IPlayerEventListener> listeners = new List<IPlayerEventListener>();
        readonly Stopwatch clock = new Stopwatch();
        int state = StateIdle;
        bool playWhenReady;
        long position;

        public float Volume { get; set; } = 1f;

        public long Duration => C.TimeUnset;

        public long CurrentPosition => this.position + this.clock.ElapsedMilliseconds;

        public long ContentPosition => this.CurrentPosition;

        public long BufferedPosition => this.CurrentPosition;

        public int CurrentWindowIndex { get; private set; }

        public bool IsPlayingAd => false;

        public Java.Lang.Object CurrentManifest => null;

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
            this.position = Math.Max(0, positionMs);
            this.clock.Reset();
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
            if (resetPosition)
            {
                this.CurrentWindowIndex = 0;
                this.position = 0;
                this.clock.Reset();
            }

            this.Report(StateBuffering);
            this.Each(l => l.OnTracksChanged(new TrackGroupArray(), new TrackSelectionArray()));
            this.Report(StateReady);
        }

        public void Release()
        {
            this.Report(StateIdle);
            this.listeners.Clear();
        }

        void Report(int newState)
        {
            this.state = newState;
            this.position = this.CurrentPosition;
            this.clock.Reset();
            if (newState == StateReady && this.playWhenReady)
            {
                this.clock.Start();
            }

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
        public static SimpleExoPlayer NewSimpleInstance(IRenderersFactory renderersFactory, TrackSelector trackSelector) => new SimpleExoPlayer();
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

        public string Id { get; private set; }

        public string SampleMimeType { get; private set; }

        public string Language { get; private set; }

        public int Bitrate { get; private set; } = NoValue;

        public int Width { get; private set; } = NoValue;

        public int Height { get; private set; } = NoValue;

        public int ChannelCount { get; private set; } = NoValue;

        public int SampleRate { get; private set; } = NoValue;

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
