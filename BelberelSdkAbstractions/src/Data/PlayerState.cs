/*
 * Player states 0 to 4; Finished and PlaybackCompleted both alias VodEnded (4).
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public enum PlayerState
    {
        Playing = 0,
        Paused,
        Stopped,
        Buffering,
        VodEnded,
        Finished = VodEnded,
        PlaybackCompleted = VodEnded
    }
}
