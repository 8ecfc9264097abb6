/*
 * What the content access check found when the app came back to the foreground.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class HandleResumeAppCapResult
    {
        public bool IsCapAppSleepPingTimeExceeded { get; set; }
    }
}
