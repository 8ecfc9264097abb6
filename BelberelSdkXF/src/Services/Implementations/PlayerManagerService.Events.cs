/*
 * Listens to the player scope's asset updates: passes each asset on through PlayerAssetUpdated and,
 * while playing locally, keeps the page model of the playing asset current.
 */
using System;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.XF.Services.Implementations
{
    public partial class PlayerManagerService
    {
        private void SubscribePlayerAssetUpdatedEvent()
        {
            DisposePlayerAssetUpdatedEvent();
            playerAssetSubscription = playerModelUpdater.PlayerAssetUpdated.Subscribe(playerAssetUpdated.OnNext);
            playerAssetSubscriptionLocal = playerModelUpdater.PlayerAssetUpdated.Subscribe(OnPlayerAssetUpdated);
        }

        private void OnPlayerAssetUpdated(IPlayAssetModel playAssetModel)
        {
            if (playAssetModel != null && !chromecastService.IsConnected)
            {
                UpdateCurrentPlayingModel(playAssetModel);
            }
        }
    }
}
