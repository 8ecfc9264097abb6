/*
 * Runs the watching limit timer while the player plays and closes the player with a message once the limit is reached.
 */
using System;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class WatchingLimitsPlayerManager : IWatchingLimitsPlayerManager
    {
        private readonly IWatchingLimitsManager watchingLimitsManager;
        private readonly IPlayerEventFactory playerEventFactory;
        private readonly IAlertService alertService;
        private readonly IStringsService stringsService;
        private readonly AppSettings appSettings;

        public WatchingLimitsPlayerManager(
            IWatchingLimitsManager watchingLimitsManager,
            IPlayerEventFactory playerEventFactory,
            IAlertService alertService,
            IStringsService stringsService,
            AppSettings appSettings)
        {
            this.watchingLimitsManager = watchingLimitsManager;
            this.playerEventFactory = playerEventFactory;
            this.alertService = alertService;
            this.stringsService = stringsService;
            this.appSettings = appSettings;
            this.watchingLimitsManager.WatchingLimitExceeded += this.OnWatchingLimitExceeded;
        }

        public void StartLimitTimer()
        {
            this.watchingLimitsManager.StartLimitTimer();
        }

        public void StopLimitTimer()
        {
            this.watchingLimitsManager.StopLimitTimer();
        }

        public void Dispose()
        {
            this.watchingLimitsManager.WatchingLimitExceeded -= this.OnWatchingLimitExceeded;
            this.watchingLimitsManager.StopLimitTimer();
        }

        private async void OnWatchingLimitExceeded(object sender, bool isExceeded)
        {
            if (!isExceeded)
            {
                return;
            }

            await this.playerEventFactory.ExecuteAsync(PlayerConstants.PlayerEventConstansKeys.DestroyPlayerScope);
            await this.alertService.DisplayAlertAsync(this.appSettings.AppName, this.stringsService.Format("sdk.watchingLimitExceeded"), this.stringsService.Format("sdk.ok"));
        }
    }
}
