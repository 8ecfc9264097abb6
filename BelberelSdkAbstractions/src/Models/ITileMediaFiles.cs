/*
 * Media file results attached to a tile as a settable list.
 */
using System.Collections.Generic;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileMediaFiles
    {
        List<MediaFileResult> MediaFiles { get; set; }
    }
}
