/*
 * Merges permissions, recording status and progress, and adds play, watched and play-section
 * visibility flags.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileWatchingStatus : ITilePermissions, IRecordingStatusModel, ITileProgress
    {
        bool CanPlay { get;  set; }

        bool IsWatched { get; set; }

        bool IsPlaySectionVisible { get; set; }
    }
}
