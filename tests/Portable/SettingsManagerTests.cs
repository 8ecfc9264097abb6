using Autofac;
using Dordenor.Belberel.Tiles;
using Dordenor.Common.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Newtonsoft.Json;
using Xunit;

namespace Jaldavel.Tests.Portable
{
    public class SettingsManagerTests
    {
        private static ISettingsManager Load(string settingsJson)
        {
            var settingsManager = PortableContainer.Build("en").Resolve<ISettingsManager>();
            var response = JsonConvert.DeserializeObject<GetSettingsResponse>("{\"Settings\":" + settingsJson + "}");
            settingsManager.SetSettings(response.Settings);
            return settingsManager;
        }

        [Fact]
        public void ReadsObjectSettingAsType()
        {
            var settings = Load("{\"Belberel.Tiles.Mobile.Config.Cache\":{\"DefaultCacheInSeconds\":120,\"TilesCache\":[{\"TileType\":\"prg\",\"TileCacheInSeconds\":60}]}}");

            var cache = settings.GetSetting<TileCacheConfig>("Belberel.Tiles.Mobile.Config.Cache");

            Assert.Equal(120, cache.DefaultCacheInSeconds);
            Assert.Equal("prg", cache.TilesCache[0].TileType);
            Assert.Equal(60, cache.TilesCache[0].TileCacheInSeconds);
        }

        [Fact]
        public void ReadsNumberAndStringWithConversion()
        {
            var settings = Load("{\"Belberel.IpRestriction.Common.Config.IpCheckFrequency\":300,\"Belberel.IpRestriction.Common.Config.IpCheckHostUrl\":\"http://ip.example/\"}");

            Assert.Equal(300, settings.GetSetting<int>("Belberel.IpRestriction.Common.Config.IpCheckFrequency", 600));
            Assert.Equal("300", settings.GetSetting<string>("Belberel.IpRestriction.Common.Config.IpCheckFrequency"));
            Assert.Equal("http://ip.example/", settings.GetSetting<string>("Belberel.IpRestriction.Common.Config.IpCheckHostUrl"));
        }

        [Fact]
        public void MissingKeyGivesDefault()
        {
            var settings = Load("{}");

            Assert.Null(settings.GetSetting("nothing"));
            Assert.Equal(600, settings.GetSetting("nothing", 600));
            Assert.Equal(0, settings.GetSetting<int>("nothing"));
        }
    }
}
