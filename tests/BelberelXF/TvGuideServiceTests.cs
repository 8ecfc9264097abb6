/*
 * TV guide building in 007: favourite channels first, the 05:00-05:00 TV day and the current day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;
using Belberel.Sdk.XF.Services.Implementations;
using Dordenor.Go.Contracts.Configurations;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Services.Implementations;
using Dordenor.Video.Contracts.Messages;
using Dordenor.Video.Epg.Messages;
using Xunit;

namespace Jaldavel.Tests.BelberelXF
{
    public class TvGuideServiceTests
    {
        private readonly FakeEpgConnector epg = new FakeEpgConnector();
        private readonly AppDataContainer<BelberelSdkAppData> appData = new AppDataContainer<BelberelSdkAppData>(new BelberelSdkAppData());

        private TvGuideService CreateService()
        {
            return new TvGuideService(this.appData, null, null, null, this.epg, null, null,
                new PlayerManagerService(null, null, null, null, null), null, null, null, null);
        }

        private void SetFavourites(ChannelListFavoritesDisplayOption option, params string[] channels)
        {
            this.appData.Data.Favorites.DisplayOption = option;
            this.appData.Data.Favorites.Favorites = channels
                .Select(c => new PlaylistMediaContentResult { Codename = c, ContentType = "chn" })
                .Append(new PlaylistMediaContentResult { Codename = "film", ContentType = "vod" })
                .ToList();
        }

        [Fact]
        public async Task GetChannelsAsync_PutsFavouritesFirstInChannelOrder()
        {
            this.SetFavourites(ChannelListFavoritesDisplayOption.All, "ch4", "ch2");

            var channels = await this.CreateService().GetChannelsAsync(false);

            Assert.Equal(new[] { "ch2", "ch4", "ch1", "ch3" }, channels.Select(c => c.ChannelCodename));
            Assert.Equal(new[] { true, true, false, false }, channels.Select(c => c.IsFavourite));
        }

        [Fact]
        public async Task GetChannelsAsync_KeepsChannelOrderUnlessFavouritesAreShownFirst()
        {
            this.SetFavourites(ChannelListFavoritesDisplayOption.None, "ch4");

            var service = this.CreateService();

            Assert.Equal(new[] { "ch1", "ch2", "ch3", "ch4" }, (await service.GetChannelsAsync(false)).Select(c => c.ChannelCodename));
            Assert.Equal("ch4", (await service.GetChannelsAsync(false, true)).First().ChannelCodename);
        }

        [Fact]
        public async Task GetAssetsForChannelAsync_AsksForTheTvDayFrom5To5()
        {
            var day = new DateTimeOffset(2024, 3, 10, 14, 0, 0, TimeSpan.Zero);

            var assets = await this.CreateService().GetAssetsForChannelAsync("ch1", day, "epg");

            Assert.Empty(assets);
            Assert.Equal((day.Date, TimeSpan.FromHours(5), TimeSpan.FromHours(29)), this.epg.LastWindow);
            Assert.Equal(new[] { "ch1" }, this.epg.LastChannels);
        }

        [Fact]
        public void GetCurrentDay_CountsHoursBefore5AsThePreviousDay()
        {
            var now = DateTimeOffset.Now;
            var days = Enumerable.Range(-1, 3).Select(d => new AvailableDayModel { Date = now.Date.AddDays(d) }).ToList();

            var current = this.CreateService().GetCurrentDay(days);

            Assert.Equal(now.AddHours(-5).Date, current.Date.Date);
            Assert.Single(days, d => d.IsCurrent);
        }

        private class FakeEpgConnector : IEpgTileApiConnector
        {
            public (DateTime, TimeSpan, TimeSpan) LastWindow { get; private set; }

            public IEnumerable<string> LastChannels { get; private set; }

            public Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream, bool forceReload)
                where TChannelDataModel : ChannelDataModel
            {
                var channels = Enumerable.Range(1, 4).Select(i => (TChannelDataModel)new ChannelDataModel { Codename = "ch" + i, Title = "Channel " + i });
                return Task.FromResult(channels.ToList().AsEnumerable());
            }

            public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day, TimeSpan timeFrom, TimeSpan timeTo, IEnumerable<string> channelsCodenames)
            {
                this.LastWindow = (day.Date, timeFrom, timeTo);
                this.LastChannels = channelsCodenames.ToList();
                return Task.FromResult(new BaseProgramDataModel[0].ToLookup(p => p.Codename));
            }

            public Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg) where TChannelDataModel : ChannelDataModel => this.GetChannelsAsync<TChannelDataModel>(includeHiddenInEpg, null, false);
            public Task<IEnumerable<TChannelDataModel>> GetChannelsAsync<TChannelDataModel>(bool includeHiddenInEpg, bool? hasPlayableStream) where TChannelDataModel : ChannelDataModel => this.GetChannelsAsync<TChannelDataModel>(includeHiddenInEpg, hasPlayableStream, false);
            public Task<AvailableDaysDataModel> GetAvailableDaysAsync(IEnumerable<string> channelsCodenames) => throw new NotSupportedException();
            public Task<AvailableDaysDataModel> GetAvailableDaysAsync() => throw new NotSupportedException();
            public Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<TileIdTypePair> programsInfo) where TProgramDataModel : ProgramDataModel => throw new NotSupportedException();
            public Task<IEnumerable<TProgramDataModel>> GetProgramsAsync<TProgramDataModel>(IEnumerable<BaseTileDataModel> programsInfo) where TProgramDataModel : ProgramDataModel => throw new NotSupportedException();
            public Task<IEnumerable<BaseChannelDataModel>> GetBaseChannelsData(bool? hasPlayableStream, bool forceReload) => throw new NotSupportedException();
            public Task<ILookup<string, TProgramDataModel>> GetNextProgramsForChannelsAsync<TProgramDataModel>(IEnumerable<string> channelsCodenames) where TProgramDataModel : ProgramDataModel => throw new NotSupportedException();
            public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsWithLimitAsync(DateTimeOffset day, TimeSpan timeFrom, TimeSpan timeTo, IEnumerable<string> channelsCodenames, int? programsLimit = null) => throw new NotSupportedException();
            public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(IEnumerable<string> channelsCodenames) => throw new NotSupportedException();
            public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day, IEnumerable<string> channelsCodenames) => throw new NotSupportedException();
            public Task<ILookup<string, BaseProgramDataModel>> GetProgramsByChannelsAsync(DateTimeOffset day, TimeSpan timeFrom, IEnumerable<string> channelsCodenames) => throw new NotSupportedException();
            public Task<IEnumerable<NowOnTvChannelDataModel>> GetNowOnTvTilesAsync() => throw new NotSupportedException();
            public Task<ILookup<string, BaseProgramDataModel>> GetCatchupsByChannelAsync(DateTimeOffset day, TimeSpan timeFrom, TimeSpan timeTo, IEnumerable<string> channelsCodenames, bool sortDesc = false, ProgramSortOrderType programSortOrderType = default(ProgramSortOrderType), int? programsLimit = null) => throw new NotSupportedException();
        }
    }
}
