/*
 * Starts playback of an asset by choosing a player. VOD assets go to the VOD player; other assets
 * go to live or catchup depending on whether their time window is current. Each play path sends
 * the same Button/Click/Play analytics event, then hands the asset to the player service resolved
 * for that video type at construction.
 */
using System;
using System.Threading.Tasks;
using Autofac.Features.Indexed;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Utils;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class PlayAssetService : IPlayAssetService
    {
        protected readonly IAnaliticsService analyticsService;
        protected readonly IAssetPlayerService livePlayerService;
        protected readonly IAssetPlayerService catchupPlayerService;
        protected readonly IAssetPlayerService vodPlayerService;
        protected readonly IPlayerService playerService;

        public PlayAssetService(IAnaliticsService analyticsService, IIndex<VideoType, IAssetPlayerService> assetPlayerServices, IPlayerService playerService)
        {
            this.analyticsService = analyticsService;
            // TryGetValue leaves a field null when no player is registered under that video type.
            assetPlayerServices.TryGetValue(VideoType.Catchup, out catchupPlayerService);
            assetPlayerServices.TryGetValue(VideoType.Live, out livePlayerService);
            assetPlayerServices.TryGetValue(VideoType.Vod, out vodPlayerService);
            this.playerService = playerService;
        }

        public async Task PlayAssetAsync(IPlayAssetModel asset)
        {
            // VOD is checked first, so its Start and Stop are never consulted.
            if (asset.AssetType == AssetType.Vod)
            {
                await PlayVodAssetAsync(asset);
            }
            else if (EpgUtil.CheckIfAssetIsCurrent(asset.Start, asset.Stop))
            {
                await PlayLiveAssetAsync(asset);
            }
            else
            {
                // Any non-VOD asset that EpgUtil does not report as current lands here.
                await PlayCatchupAssetAsync(asset);
            }
        }

        public async Task PlayCatchupAssetAsync(IPlayAssetModel asset)
        {
            // The analytics event is sent even when this method is called directly, not only
            // through PlayAssetAsync.
            analyticsService.SendEvent("Button", "Click", "Play");
            await (catchupPlayerService?.PlayAssetAsync(asset));
        }

        public async Task PlayLiveAssetAsync(IPlayAssetModel asset)
        {
            analyticsService.SendEvent("Button", "Click", "Play");
            await (livePlayerService?.PlayAssetAsync(asset));
        }

        public async Task PlayVodAssetAsync(IPlayAssetModel asset)
        {
            analyticsService.SendEvent("Button", "Click", "Play");
            await (vodPlayerService?.PlayAssetAsync(asset));
        }
    }
}
