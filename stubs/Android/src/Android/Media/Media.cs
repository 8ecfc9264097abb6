// Stand-in for the Android host (Mono.Android): Android.Media and Android.Drm.
using System;

namespace Android.Media
{
    public enum AudioFocus
    {
        Gain = 1,
        GainTransient = 2,
        LossTransient = -2
    }

    public enum AudioFocusRequest
    {
        Failed = 0,
        Granted = 1
    }

    public enum AudioUsageKind
    {
        Media = 1
    }

    public enum AudioContentType
    {
        Movie = 3
    }

    public enum Stream
    {
        Music = 3
    }

    public class AudioManager : Java.Lang.Object
    {
        public interface IOnAudioFocusChangeListener : Android.Runtime.IJavaObject
        {
            void OnAudioFocusChange(AudioFocus focusChange);
        }

        public AudioFocusRequest RequestAudioFocus(AudioFocusRequestClass focusRequest) => AudioFocusRequest.Granted;

        public AudioFocusRequest RequestAudioFocus(IOnAudioFocusChangeListener l, Stream streamType, AudioFocus durationHint) => AudioFocusRequest.Granted;
    }

    public sealed class AudioFocusRequestClass : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(AudioFocus focusGain)
            {
            }

            public Builder SetAudioAttributes(AudioAttributes attributes) => this;

            public Builder SetAcceptsDelayedFocusGain(bool accept) => this;

            public Builder SetWillPauseWhenDucked(bool pause) => this;

            public Builder SetOnAudioFocusChangeListener(AudioManager.IOnAudioFocusChangeListener listener) => this;

            public AudioFocusRequestClass Build() => new AudioFocusRequestClass();
        }
    }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder SetUsage(AudioUsageKind usage) => this;

            public Builder SetContentType(AudioContentType contentType) => this;

            public AudioAttributes Build() => new AudioAttributes();
        }
    }

    public sealed class MediaDrm : Java.Lang.Object
    {
        public MediaDrm(Java.Util.UUID uuid)
        {
        }

        public string GetPropertyString(string propertyName) => propertyName == "securityLevel" ? "L3" : string.Empty;

        public void Release()
        {
        }
    }

    public enum MediaCodecErrorCode
    {
        InsufficientResource = 1100,
        Reclaimed = 1101
    }

    public enum MediaCodecCryptoErrorType
    {
        NoKey = 1,
        KeyExpired = 2,
        ResourceBusy = 3,
        InsufficientOutputProtection = 4,
        SessionNotOpened = 5
    }

    public sealed class MediaCodec : Java.Lang.Object
    {
        public sealed class CodecException : Java.Lang.IllegalStateException
        {
            public CodecException(MediaCodecErrorCode errorCode)
            {
                this.ErrorCode = errorCode;
            }

            public MediaCodecErrorCode ErrorCode { get; }
        }

        public sealed class CryptoException : Java.Lang.RuntimeException
        {
            public CryptoException(MediaCodecCryptoErrorType errorCode, string detailMessage) : base(detailMessage)
            {
                this.ErrorCode = errorCode;
            }

            public MediaCodecCryptoErrorType ErrorCode { get; }
        }
    }

    public class MediaDrmException : Java.Lang.Exception
    {
    }

    public class NotProvisionedException : MediaDrmException
    {
    }

    public class DeniedByServerException : MediaDrmException
    {
    }
}

namespace Android.Drm
{
    public class DrmManagerClient : Java.Lang.Object
    {
        public DrmManagerClient(Android.Content.Context context)
        {
        }

        public string[] GetAvailableDrmEngines() => new[] { "Widevine DRM plug-in" };

        public void Release()
        {
        }
    }
}
