// Stand-in for Google Cast (Xamarin.GooglePlayServices.Cast and Cast.Framework). No receiver is found on the network;
// a session starts through SessionManager.StartSession and its remote player reports status, progress and the duration
// of the media it was given (read from its DASH manifest) to its listeners as a receiver would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Cast.Framework.Media;

namespace Android.Gms.Cast
{
    public class CastDevice : Java.Lang.Object
    {
        internal CastDevice(string friendlyName)
        {
            this.FriendlyName = friendlyName;
        }

        public string FriendlyName { get; }
    }

    public class MediaInfo : Java.Lang.Object
    {
        public const int StreamTypeNone = 0;
        public const int StreamTypeBuffered = 1;
        public const int StreamTypeLive = 2;

        public string ContentId { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly string contentId;

            public Builder(string contentId)
            {
                this.contentId = contentId;
            }

            public Builder SetContentType(string contentType) => this;

            public Builder SetMetadata(MediaMetadata metadata) => this;

            public Builder SetStreamType(int streamType) => this;

            public MediaInfo Build() => new MediaInfo { ContentId = this.contentId };
        }
    }

    public class MediaMetadata : Java.Lang.Object
    {
        public const string KeyTitle = "com.google.android.gms.cast.metadata.TITLE";
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public MediaMetadata(int mediaType)
        {
        }

        public string GetString(string key) => this.values.TryGetValue(key, out var value) ? value as string : null;

        public void AddImage(Android.Gms.Common.Images.WebImage image)
        {
        }

        public void PutDouble(string key, double value) => this.values[key] = value;

        public void PutInt(string key, int value) => this.values[key] = value;

        public void PutString(string key, string value) => this.values[key] = value;
    }
}

namespace Android.Gms.Common
{
    public sealed class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}

namespace Android.Gms.Common.Images
{
    public class WebImage : Java.Lang.Object
    {
        public WebImage(Android.Net.Uri url)
        {
        }
    }
}

namespace Android.Gms.Cast.Framework
{
    public interface ISessionManagerListener : Android.Runtime.IJavaObject
    {
        void OnSessionEnded(Java.Lang.Object session, int error);

        void OnSessionEnding(Java.Lang.Object session);

        void OnSessionResumed(Java.Lang.Object session, bool wasSuspended);

        void OnSessionResumeFailed(Java.Lang.Object session, int error);

        void OnSessionResuming(Java.Lang.Object session, string sessionId);

        void OnSessionStarted(Java.Lang.Object session, string sessionId);

        void OnSessionStartFailed(Java.Lang.Object session, int error);

        void OnSessionStarting(Java.Lang.Object session);

        void OnSessionSuspended(Java.Lang.Object session, int reason);
    }

    public interface IOptionsProvider : Android.Runtime.IJavaObject
    {
        CastOptions GetCastOptions(Context appContext);

        IList<SessionProvider> GetAdditionalSessionProviders(Context appContext);
    }

    public abstract class SessionProvider : Java.Lang.Object
    {
    }

    public class CastOptions : Java.Lang.Object
    {
        public string ReceiverApplicationId { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly CastOptions options = new CastOptions();

            public Builder SetResumeSavedSession(bool resume) => this;

            public Builder SetEnableReconnectionService(bool enable) => this;

            public Builder SetReceiverApplicationId(string applicationId)
            {
                this.options.ReceiverApplicationId = applicationId;
                return this;
            }

            public CastOptions Build() => this.options;
        }
    }

    public class CastContext : Java.Lang.Object
    {
        static CastContext shared;

        public SessionManager SessionManager { get; } = new SessionManager();

        public static CastContext GetSharedInstance(Context context)
        {
            return shared ?? (shared = new CastContext());
        }
    }

    public abstract class Session : Java.Lang.Object
    {
    }

    public class CastSession : Session
    {
        internal CastSession(string deviceName)
        {
            this.CastDevice = new CastDevice(deviceName);
        }

        public CastDevice CastDevice { get; }

        public RemoteMediaClient RemoteMediaClient { get; } = new RemoteMediaClient();
    }

    public class SessionManager : Java.Lang.Object
    {
        readonly List<ISessionManagerListener> listeners = new List<ISessionManagerListener>();

        public CastSession CurrentCastSession { get; private set; }

        public void AddSessionManagerListener(ISessionManagerListener listener) => this.listeners.Add(listener);

        public void RemoveSessionManagerListener(ISessionManagerListener listener) => this.listeners.Remove(listener);

        public void StartSession(Intent intent)
        {
            var session = new CastSession(intent?.GetStringExtra("device") ?? "Stand-in receiver");
            this.Each(l => l.OnSessionStarting(session));
            this.CurrentCastSession = session;
            this.Each(l => l.OnSessionStarted(session, Guid.NewGuid().ToString("N")));
        }

        public void EndCurrentSession(bool stopCasting)
        {
            var session = this.CurrentCastSession;
            if (session == null)
            {
                return;
            }

            this.Each(l => l.OnSessionEnding(session));
            this.CurrentCastSession = null;
            session.RemoteMediaClient.Dispose();
            this.Each(l => l.OnSessionEnded(session, 0));
        }

        void Each(Action<ISessionManagerListener> call)
        {
            foreach (var listener in this.listeners.ToArray())
            {
                call(listener);
            }
        }
    }

    public sealed class CastButtonFactory
    {
        public static void SetUpMediaRouteButton(Context context, Android.Support.V7.App.MediaRouteButton button)
        {
        }
    }
}

namespace Android.Gms.Cast.Framework.Media
{
    public class RemoteMediaClient : Java.Lang.Object
    {
        public const int PlayerStateIdle = 1;
        public const int PlayerStatePlaying = 2;
        public const int PlayerStatePaused = 3;
        public const int PlayerStateBuffering = 4;
        readonly List<IListener> listeners = new List<IListener>();
        readonly Dictionary<IProgressListener, Timer> progressListeners = new Dictionary<IProgressListener, Timer>();
        readonly Stopwatch clock = new Stopwatch();
        long position;
        long duration;

        public interface IListener : Android.Runtime.IJavaObject
        {
            void OnStatusUpdated();
        }

        public interface IProgressListener : Android.Runtime.IJavaObject
        {
            void OnProgressUpdated(long progressMs, long durationMs);
        }

        public int PlayerState { get; private set; } = PlayerStateIdle;

        public bool HasMediaSession { get; private set; }

        long Position => this.position + this.clock.ElapsedMilliseconds;

        public void AddListener(IListener listener) => this.listeners.Add(listener);

        public void RemoveListener(IListener listener) => this.listeners.Remove(listener);

        public bool AddProgressListener(IProgressListener listener, long periodMs)
        {
            lock (this.progressListeners)
            {
                this.RemoveProgressListener(listener);
                this.progressListeners[listener] = new Timer(_ => listener.OnProgressUpdated(this.Position, this.duration), null, periodMs, periodMs);
            }

            return true;
        }

        public void RemoveProgressListener(IProgressListener listener)
        {
            lock (this.progressListeners)
            {
                if (this.progressListeners.TryGetValue(listener, out var timer))
                {
                    timer.Dispose();
                    this.progressListeners.Remove(listener);
                }
            }
        }

        public Task LoadAsync(Android.Gms.Cast.MediaInfo mediaInfo, bool autoplay, long playPosition, Org.Json.JSONObject customData)
        {
            var manifest = Com.Google.Android.Exoplayer2.Source.Dash.Manifest.DashManifest.Load(mediaInfo.ContentId);
            this.duration = manifest == null ? 0 : Math.Max(0, manifest.Dynamic ? manifest.TimeShiftBufferDepthMs : manifest.DurationMs);
            this.HasMediaSession = true;
            this.position = Math.Max(0, this.duration > 0 ? Math.Min(playPosition, this.duration) : playPosition);
            this.clock.Reset();
            this.SetState(PlayerStateBuffering);
            this.SetState(autoplay ? PlayerStatePlaying : PlayerStatePaused);
            return Task.CompletedTask;
        }

        public Task PauseAsync()
        {
            this.SetState(PlayerStatePaused);
            return Task.CompletedTask;
        }

        public Task PlayAsync()
        {
            this.SetState(PlayerStatePlaying);
            return Task.CompletedTask;
        }

        public Task SeekAsync(long position)
        {
            this.position = Math.Max(0, position);
            this.clock.Reset();
            this.SetState(this.PlayerState);
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            lock (this.progressListeners)
            {
                foreach (var timer in this.progressListeners.Values)
                {
                    timer.Dispose();
                }

                this.progressListeners.Clear();
            }

            this.HasMediaSession = false;
            base.Dispose(disposing);
        }

        void SetState(int state)
        {
            this.position = this.Position;
            this.clock.Reset();
            if (state == PlayerStatePlaying)
            {
                this.clock.Start();
            }

            this.PlayerState = state;
            foreach (var listener in this.listeners.ToArray())
            {
                listener.OnStatusUpdated();
            }
        }
    }
}
