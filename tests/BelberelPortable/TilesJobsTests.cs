/*
 * Tile jobs through the started app against the backend stand-in: programme tiles in the EPG, search, query history,
 * recommendations, banners and VODs by category.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using DordenorGo.Sdk.Portable.Utils;
using DordenorGo.Sdk.XF.Tiles.Models;
using Jaldavel.Tests.Start;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    [Collection("AppStart")]
    public class TilesJobsTests
    {
        private static readonly JObject Channels = Data("channels.json");
        private static readonly JArray Vods = (JArray)Data("vods.json")["Vods"];
        private static readonly List<string> SlotTitles = Channels["Schedule"]["Slots"].Select(s => (string)s["Title"]).ToList();

        [Fact]
        public async Task EpgGivesProgrammeTilesWithTitlesAndChannelsWithNumbers()
        {
            using (var scope = await ScopeAsync())
            {
                var epg = scope.Resolve<IEpgTileApiConnector>();
                var now = DateTimeOffset.Now;

                // Channel 3 (index 2), its third programme: slot (2 + 2).
                var programmes = await epg.GetProgramsAsync<ProgramDataModel>(new[] { new TileIdTypePair("prg.100000", "prg"), new TileIdTypePair("prg.300002", "prg"), new TileIdTypePair("chn.1", "chn") });
                Assert.Equal(new[] { SlotTitles[0], SlotTitles[4] }, programmes.OrderBy(p => p.Id).Select(p => p.Title));

                var nowOnTv = (await epg.GetNowOnTvTilesAsync()).ToList();
                Assert.NotEmpty(nowOnTv);
                Assert.All(nowOnTv.Select(c => c.Programs.First()), p => Assert.True(SlotTitles.Contains(p.Title) && p.Start <= now && now < p.Stop));

                var next = await epg.GetNextProgramsForChannelsAsync<ProgramDataModel>(new[] { "jal-one", "jal-news" });
                Assert.Equal(new[] { "jal-news", "jal-one" }, next.Select(g => g.Key).OrderBy(k => k));
                Assert.All(next.SelectMany(g => g), p => Assert.Contains(p.Title, SlotTitles));

                var channels = await epg.GetChannelsAsync<ChannelDataModel>(true);
                Assert.Equal(Channels["Channels"].Select(c => (int)c["Number"]), channels.Select(c => c.OrderNumber));
            }
        }

        [Fact]
        public async Task SearchFindsChannelsProgrammesAndVods()
        {
            using (var scope = await ScopeAsync())
            {
                var search = scope.Resolve<ISearchService>();

                var news = await search.SearchAsync("news");
                Assert.Equal(new[] { "Jal News 24" }, Group(news, "chn").Cast<ChannelDataModel>().Select(c => c.Title));
                Assert.NotEmpty(Group(news, "prg"));
                Assert.All(Group(news, "prg").Cast<ProgramDataModel>(), p => Assert.Contains(p.Title, SlotTitles));

                var road = await search.SearchAsync("long road");
                Assert.Equal(new[] { "The Long Road" }, Group(road, "vod").Cast<VodDataModel>().Select(v => v.Title));

                var empty = await search.SearchAsync("");
                Assert.Empty(empty.SearchGroups);
                Assert.Empty(Android.App.Dialog.Showing);
            }
        }

        [Fact]
        public async Task QueryHistoryKeepsTheUsersSearchesUntilCleared()
        {
            using (var scope = await ScopeAsync())
            {
                var user = (JObject)Data("catalog.json")["Users"][0];
                var history = scope.Resolve<IQueryHistoryApiService>();
                Assert.True(await scope.Resolve<IUserManager>().AuthenticateAsync((string)user["Login"], (string)user["Password"], null, false));
                try
                {
                    await history.ClearUserHistoryAsync(new ClearUserHistoryArgs());
                    foreach (var query in new[] { "news", "glacier", "news" })
                    {
                        await scope.Resolve<ISearchService>().SearchAsync(query);
                    }

                    Assert.Equal(new[] { "news", "glacier" }, (await history.GetUserHistoryAsync(new GetUserHistoryArgs { Limit = 10 })).ApiResponse.Queries);
                    await history.ClearUserHistoryAsync(new ClearUserHistoryArgs());
                    Assert.Empty((await history.GetUserHistoryAsync(new GetUserHistoryArgs { Limit = 10 })).ApiResponse.Queries);
                }
                finally
                {
                    await scope.Resolve<IUserManager>().LogoutAsync();
                }
            }
        }

        [Fact]
        public async Task RecommendationsAreTheNewestVods()
        {
            using (var scope = await ScopeAsync())
            {
                var response = await scope.Resolve<IRecommendationApiService>().GetRecommendationTileIdsAsync(new GetRecommendationTilesArgs());

                Assert.Equal(Vods.OrderBy(v => (int)v["PublishedDaysAgo"]).Take(10).Select(v => $"vod.{v["Id"]}"), response.ApiResponse.TilesIds);
            }
        }

        [Fact]
        public async Task BannersOfASlotComeWithTheirTilesAndSize()
        {
            using (var scope = await ScopeAsync())
            {
                var banners = scope.Resolve<IBannersService>();

                var home = (await banners.GetBannersAsync("home")).ToList();
                Assert.Equal(3, home.Count);
                Assert.Equal(("The Long Road", "Drama"), (home[0].Title, home[0].Genre));
                Assert.Equal(("Premium", "Jal News 24"), (home[2].Title, home[1].ChannelName));
                Assert.Contains(home[1].Title, SlotTitles);
                Assert.True(home[1].Progress > 0 && home[1].Progress <= 100);
                Assert.All(home, b => Assert.True(b.Template == "BannerPanorama" && b.TileWidth > 0 && b.TileHeight > 0));

                var kids = (await banners.GetBannersAsync("kids")).ToList();
                Assert.Equal(new[] { "Little Fox", "Robot Summer", "Space Cadets" }, kids.Select(b => b.Title));
                Assert.All(kids, b => Assert.Equal("BannerList", b.MobileLayoutKind));

                Assert.Empty(await banners.GetBannersAsync("no-such-slot"));
            }
        }

        [Fact]
        public async Task VodsOfACategoryShowTheirDateCategoriesAndYear()
        {
            using (var scope = await ScopeAsync())
            {
                var vodService = scope.Resolve<IVodService>();

                var kids = (await vodService.GetVodsAsync("recommended-vod-asset", 1, 20, orCategoryCodenames: new List<string> { "kids" })).Cast<RecommendationTileModel>().ToList();
                Assert.Equal(new[] { "Little Fox", "Robot Summer", "Space Cadets" }, kids.Select(t => t.Title));
                Assert.Equal("Animation, Kids, 2018", kids[0].TitleDescription);
                Assert.Equal(DateTime.Today.AddDays(-4).ToString("dd MMMM yyyy", new System.Globalization.CultureInfo("pl-PL")) + " / 20:00", kids[0].GenreWithSeasonEpisode);

                Assert.Empty(await vodService.GetVodsAsync("recommended-vod-asset", 1, 20, orCategoryCodenames: new List<string> { "no-such-category" }));

                var names = (await scope.Resolve<ITilesApiConnector>().GetCategoriesAsync(new[] { "vod" })).Select(c => c.Name);
                Assert.Contains("Animation", names);
                Assert.DoesNotContain(null, names);
            }
        }

        [Fact]
        public async Task TileModelsKeepTheirOwnLayoutKindWhenAnEarlierKindIsUnknown()
        {
            using (var scope = await ScopeAsync())
            {
                var models = await scope.Resolve<ITileModelFactory>().CreateTileModelsAsync(new[]
                {
                    new TileIdTypePair("vod.101", "vod", "no-such-layout"),
                    new TileIdTypePair("vod.102", "vod", AssetLayoutUtil.VodAsset),
                    new TileIdTypePair("vod.103", "vod", AssetLayoutUtil.RecommendedVodAsset),
                });

                Assert.Equal(
                    new[] { ("vod.102", AssetLayoutUtil.VodAsset), ("vod.103", AssetLayoutUtil.RecommendedVodAsset) },
                    models.OrderBy(m => m.Id).Select(m => (m.Id, m.MobileLayoutKind)));
            }
        }

        private static async Task<ILifetimeScope> ScopeAsync() => (await StartedApp.Current).Container.BeginLifetimeScope();

        private static IEnumerable<object> Group(SearchResultDataModel result, string codename) =>
            result.SearchGroups.Where(g => g.GroupCodename == codename).SelectMany(g => g.Tiles);

        private static JObject Data(string file) => JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));
    }
}
