/*
 * Picks the first media file in a tile matching an optional role codename, then the first of its
 * formats whose type equals the DRM description's format type. The playability check just tests
 * that this lookup is non-null, and null means nothing playable at every step.
 */
using System;
using System.Linq;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class MediaFormatFinder : IMediaFormatFinder
    {
        private readonly DrmDescription drmDescription;

        public MediaFormatFinder(DrmDescription drmDescription)
        {
            this.drmDescription = drmDescription;
        }

        public bool CheckIfMediaFileCanBePlayed(ITileMediaFiles tileMediaFiles, string roleCodename = null)
        {
            return FindMediaFormatResult(tileMediaFiles, roleCodename) != null;
        }

        public MediaFormatResult FindMediaFormatResult(ITileMediaFiles tileMediaFiles, string roleCodename = null)
        {
            if (tileMediaFiles.MediaFiles == null || !tileMediaFiles.MediaFiles.Any())
            {
                return null;
            }

            // With a null, empty or whitespace role codename, any file passes, so the first media
            // file is taken.
            Func<MediaFileResult, bool> predicate = (MediaFileResult mf) => true;
            if (!string.IsNullOrWhiteSpace(roleCodename))
            {
                predicate = (mf) => mf.RoleCodename == roleCodename;
            }

            var mediaFile = tileMediaFiles.MediaFiles?.FirstOrDefault(predicate);
            if (mediaFile == null)
            {
                return null;
            }

            // Only the first matching file's formats are searched. If it lacks the required type,
            // null is returned even when a later file has it.
            return mediaFile.Formats?.FirstOrDefault(f => f.Type == drmDescription.MediaFileFormatType);
        }
    }
}
