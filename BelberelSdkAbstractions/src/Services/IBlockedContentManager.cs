/*
 * Reads and edits playlist content lists by playlist codename, using entity identifiers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dordenor.Common;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IBlockedContentManager
    {
        Task<List<PlaylistMediaContentResult>> GetContentListAsync(string playlistCodename);
        /// <summary>
        /// The edit calls take an error action and return a bool; SetContentsListAsync takes a
        /// whole identifier array instead of one.
        /// </summary>
        Task<bool> AddToContentListAsync(string playlistCodename, EntityIdentifier contentIdentifier, System.Action errorAction);
        Task<bool> SetContentsListAsync(string playlistCodename, EntityIdentifier[] contentEntityIds, System.Action errorAction);
        Task<bool> DeleteFromContentListAsync(string playlistCodename, EntityIdentifier contentIdentifier, System.Action errorAction);
    }
}
