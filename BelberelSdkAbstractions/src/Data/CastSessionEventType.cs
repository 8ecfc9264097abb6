/*
 * Cast session lifecycle events, Ended 0 through Suspended 8; all later members are aliases of
 * these nine.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum CastSessionEventType
    {
        Ended,
        Ending,
        Resumed,
        ResumeFailed,
        Resuming,
        Started,
        StartFailed,
        Starting,
        Suspended,
        /// <summary>
        /// Aliases share values, so a switch cannot list both Ended and OnSessionEnded as cases,
        /// and ToString may print either name.
        /// </summary>
        OnSessionEnded = Ended,
        OnSessionEnding = Ending,
        OnSessionResumed = Resumed,
        OnSessionResumeFailed = ResumeFailed,
        OnSessionResuming = Resuming,
        OnSessionStarted = Started,
        OnSessionStartFailed = StartFailed,
        OnSessionStarting = Starting,
        OnSessionSuspended = Suspended,
        SessionCreated = Started,
        SessionResumed = Resumed,
        SessionEnded = Ended,
        Connected = Started,
        Disconnected = Ended
    }
}
