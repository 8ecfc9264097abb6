/*
 * The user's favourites playlist as downloaded, and how the channel list shows favourites.
 */
using System.Collections.Generic;
using Dordenor.Go.Contracts.Configurations;
using Dordenor.Video.Contracts.Messages;

namespace Belberel.Sdk.Portable.Data
{
    public class FavoritesConfig
    {
        public List<PlaylistMediaContentResult> Favorites { get; set; } = new List<PlaylistMediaContentResult>();

        public bool AreFavoritesDownloaded { get; set; }

        public ChannelListFavoritesDisplayOption DisplayOption { get; set; }
    }
}
