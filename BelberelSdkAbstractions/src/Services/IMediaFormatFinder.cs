/*
 * Declares checks on a tile's media files: whether one can be played and which MediaFormatResult
 * applies, optionally narrowed by role codename.
 */
using Dordenor.Video.Contracts.Messages;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IMediaFormatFinder
    {
        bool CheckIfMediaFileCanBePlayed(ITileMediaFiles tileMediaFiles, string roleCodename = null);
        MediaFormatResult FindMediaFormatResult(ITileMediaFiles tileMediaFiles, string roleCodename = null);
    }
}
