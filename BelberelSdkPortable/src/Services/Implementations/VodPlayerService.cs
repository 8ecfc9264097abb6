/*
 * Plays a VOD asset in three steps: it stores the asset as the current one, has the player service
 * create its container, then sets the asset details with the VOD type and starts playback from the
 * asset's codename. PlayAsync reads currentAssetTile, so the asset has to be stored before it
 * runs.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class VodPlayerService : IAssetPlayerService
    {
        private readonly IPlayerService playerService;
        private readonly IPlayerController playerController;

        private IPlayAssetModel currentAssetTile;

        public VodPlayerService(IPlayerService playerService, IPinDialogService pinDialogService, IPlayerController playerController)
        {
            this.playerService = playerService;
            this.playerController = playerController;
        }

        public async Task PlayAssetAsync(IPlayAssetModel playAssetModel)
        {
            this.currentAssetTile = playAssetModel;
            this.playerService.CreatePlayerContainer();
            await this.PlayAsync();
        }

        private async Task PlayAsync()
        {
            this.playerService.SetAssetDetails(currentAssetTile, VideoType.Vod);
            await this.playerService.PlayFromCodenameAsync(currentAssetTile.Codename);
        }
    }
}
