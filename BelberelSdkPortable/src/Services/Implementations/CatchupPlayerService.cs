/*
 * Starts catchup playback of an asset. It stores the asset, creates the player container, passes
 * the asset details to the player service as time-shift video, then plays the asset by its
 * codename.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using System;
    using System.Threading.Tasks;
    using Dordenor.Sdk.Abstractions.Models;
    using Belberel.Sdk.Abstractions.Controllers;
    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.Models;
    using Belberel.Sdk.Abstractions.Services;

    public class CatchupPlayerService : IAssetPlayerService
    {
        private readonly IPlayerService playerService;
        private readonly IPlayerController playerController;

        private IPlayAssetModel currentAssetTile;

        public CatchupPlayerService(
            IPlayerService playerService,
            IPinDialogService pinDialogService,
            IPlayerController playerController)
        {
            this.playerService = playerService;
            this.playerController = playerController;
        }

        public async Task PlayAssetAsync(IPlayAssetModel playAssetModel)
        {
            // Stored before PlayAsync runs, because PlayAsync reads this field rather than taking
            // a parameter.
            this.currentAssetTile = playAssetModel;
            this.playerService.CreatePlayerContainer();
            await this.PlayAsync();
        }
        
        private async Task PlayAsync()
        {
            this.playerService.SetAssetDetails(this.currentAssetTile, VideoType.TimeShift);
            await playerService.PlayFromCodenameAsync(this.currentAssetTile.Codename);
        }
    }
}
