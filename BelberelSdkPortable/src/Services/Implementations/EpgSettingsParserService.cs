/*
 * Builds an EpgSettings from values read through the settings manager, using fixed defaults
 * wherever a setting is missing or not an integer. The program and channel cache timeouts come
 * from a JSON cache config, matched by tile type. Any exception while reading that config goes to
 * the sentry client, and the timeouts keep whatever EpgSettings starts with. The remaining values
 * are parsed as plain integers, one after another.
 */
namespace Belberel.Sdk.Portable.Services.Implementations
{
    using System;
    using System.Linq;

    using Dordenor.Belberel.Tiles;
    using Dordenor.Sdk.Abstractions.Services;
    using Dordenor.Sdk.Portable.Sentry.Data;
    using Dordenor.Sdk.Portable.Services;

    using Belberel.Sdk.Abstractions.Data;
    using Belberel.Sdk.Abstractions.Services;

    using Newtonsoft.Json.Linq;

    public class EpgSettingsParserService : IEpgSettingsParserService
    {
        private readonly ISettingsManager settingsManager;
        private readonly ITilesManager tilesManager;
        private readonly ISentryClient sentryClient;

        public EpgSettingsParserService(
            ISettingsManager settingsManager, 
            ITilesManager tilesManager,
            ISentryClient sentryClient)
        {
            this.settingsManager = settingsManager;
            this.tilesManager = tilesManager;
            this.sentryClient = sentryClient;
        }

        public EpgSettings ParseSettings()
        {
            var epgSettings = new EpgSettings();
            int setting;
            var settingNotNull = false;

            var cacheSettings = (JObject)this.settingsManager.GetSetting("Belberel.Tiles.Mobile.Config.Cache");
            try
            {
                var cacheConfig = cacheSettings?.ToObject<TileCacheConfig>();
                // A missing config, or one without a default value, gives 3599 seconds. Both tile
                // timeouts fall back to this.
                var defaultCacheSeconds = TimeSpan.FromSeconds(cacheConfig?.DefaultCacheInSeconds ?? 3599);
                if (cacheConfig != null && cacheConfig.TilesCache != null)
                {
                    var programType = "prg";
                    var channelType = "chn";
                    // If several entries share a tile type, only the first counts. A missing
                    // entry, or one without seconds, falls back to the default.
                    var programCacheTimeout = cacheConfig.TilesCache.FirstOrDefault(c => c.TileType == programType)?.TileCacheInSeconds;
                    epgSettings.AuditionsCacheTimeout = programCacheTimeout != null ? TimeSpan.FromSeconds(programCacheTimeout.Value) : defaultCacheSeconds;
                    var channelCacheTimeout = cacheConfig.TilesCache.FirstOrDefault(c => c.TileType == channelType)?.TileCacheInSeconds;
                    epgSettings.ChannelsCacheTimeout = channelCacheTimeout != null ? TimeSpan.FromSeconds(channelCacheTimeout.Value) : defaultCacheSeconds;
                }
                else
                {
                    epgSettings.AuditionsCacheTimeout = defaultCacheSeconds;
                    epgSettings.ChannelsCacheTimeout = defaultCacheSeconds;
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and then swallowed, so the integer settings below are
                // still parsed.
                this.sentryClient.CaptureAsync(new SentryEvent(ex));
            }

            // A null setting yields a null string, and TryParse then fails, as it does for
            // non-integer text. Either way the default of 21599 seconds is used.
            settingNotNull = int.TryParse(this.settingsManager.GetSetting("Belberel.Epg.Common.Config.AvailableDaysCacheTimeout")?.ToString(), out setting);
            epgSettings.AvailableDaysCacheTimeout = TimeSpan.FromSeconds(settingNotNull ? setting : 21599);
            settingNotNull = int.TryParse(this.settingsManager.GetSetting("Belberel.Epg.Mobile.Config.NowOnTVScreenNextAuditionsCount")?.ToString(), out setting);
            // The stored count is one more than the configured value. For example, 2 gives 3, and
            // a missing setting gives 1 + 1 = 2.
            epgSettings.FutureAuditionsCount = 1 + (settingNotNull ? setting : 1);
            settingNotNull = int.TryParse(this.settingsManager.GetSetting("Belberel.Epg.Mobile.Config.NowOnTVScreenNextAuditionsBufferCount")?.ToString(), out setting);
            epgSettings.FutureAuditionsBuffer = settingNotNull ? setting : 3;
            // The value is in hours, not seconds. A missing setting gives a 4-hour shift, and a
            // negative number is accepted as is.
            settingNotNull = int.TryParse(this.settingsManager.GetSetting("Video.Epg.General.ApiTimeShift")?.ToString(), out setting);
            var timeShiftHours = settingNotNull ? setting : 4;
            epgSettings.DefaultTimeShift = TimeSpan.FromHours(timeShiftHours);

            return epgSettings;
        }
    }
}
