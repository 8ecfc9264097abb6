/*
 * Resolves which media file of a tile to play for an optional role and hands its URL to the player
 * service. The format finder chooses the file. When it finds none, a warning with the asset
 * codename and role goes to the Sentry client and the player is left untouched.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayMediaFileService : Belberel.Sdk.Abstractions.Services.IPlayMediaFileService
    {
        private readonly IPlayerService playerService;
        private readonly ISentryClient sentryClient;
        private readonly IMediaFormatFinder mediaFormatFinder;

        public PlayMediaFileService(IPlayerService playerService, ISentryClient sentryClient, IMediaFormatFinder mediaFormatFinder)
        {
            this.playerService = playerService;
            this.sentryClient = sentryClient;
            this.mediaFormatFinder = mediaFormatFinder;
        }

        public async Task PlayMediaFileAsync(Belberel.Sdk.Abstractions.Models.IPlayAssetModel playAssetModel, Belberel.Sdk.Abstractions.Models.ITileMediaFiles tileMediaFiles, string roleCodename = null)
        {
            // A null roleCodename is passed straight to the finder, so how a default role is
            // picked depends on that finder.
            var mediaFileItem = mediaFormatFinder.FindMediaFormatResult(tileMediaFiles, roleCodename);
            if (mediaFileItem == null)
            {
                await sentryClient.CaptureAsync(new SentryEvent(new SentryMessage($"Asset with codename {playAssetModel.Codename} hasn't go proper media format for role codename {roleCodename}."), ErrorLevel.Warning));
                return;
            }
            
            // The container is created first, then the asset details are set, and only then does
            // playback start from the chosen URL, so the player exists before it is configured.
            playerService.CreatePlayerContainer();
            playerService.SetAssetDetails(playAssetModel, VideoType.Media);
            await playerService.PlayFromUrlAsync(mediaFileItem.Url);
        }
    }
}
