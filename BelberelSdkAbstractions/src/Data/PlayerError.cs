/*
 * Player error codes starting at 101; no member has a value from 111 to 118.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum PlayerError
    {
        CapInitError = 101,
        CapCannotAuthorize = 102,
        CapAuthFailed = 103,
        CapCounterError = 104,
        ApiError = 105,
        SessionRevoked = 106,
        RootedDevice = 107,
        NoMediaUrl = 108,
        IpRestricted = 109,
        Blackouted = 110,
        PlaybackError = 119,
        /// <summary>
        /// Unnumbered members continue from PlaybackError's 119, so this one is 120 and
        /// StreamNotFound is 130.
        /// </summary>
        CapMaxStreamsReachedError,
        CapNotResponding,
        CapResponsePlaybackConcurrency,
        CapResponseSequenceError,
        CapResponseSignatureError,
        CommunicationError,
        GetAcquireContentDataApiError,
        MaximumSessionsLimitForContent,
        NotAllowedDevice,
        PlaybackFailed,
        StreamNotFound
    }
}
