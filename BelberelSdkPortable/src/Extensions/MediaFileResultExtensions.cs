/*
 * Picks the first format of the requested type from a media file result, returning null when the
 * result, its Formats collection or a matching format is missing.
 */
using Dordenor.Video.Contracts.Messages;
using System.Linq;

namespace Belberel.Sdk.Portable.Extensions
{
    public static class MediaFileResultExtensions
    {
        public static MediaFormatResult GetMediaFormatResult(this MediaFileResult mediaFileResult, MediaFileFormatType mediaFileFormatType)
        {
            if (mediaFileResult == null)
            {
                return null;
            }


            return mediaFileResult.Formats?.FirstOrDefault(f => f.Type == mediaFileFormatType);
        }
    }
}
