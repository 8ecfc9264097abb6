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
        Suspended
    }
}
