/*
 * Cast playback states; Unknown through Buffering are 0 to 4, and VodEnded and its alias Ended are
 * 10.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum CastPlayerState
    {
        Unknown,
        Idle,
        Playing,
        Paused,
        Buffering,
        VodEnded = 10,
        Ended = VodEnded
    }
}
