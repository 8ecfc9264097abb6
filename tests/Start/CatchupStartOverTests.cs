/*
 * Catch-up on the started app: a programme that has ended, opened from its tile, plays from the recording's start
 * margin, and the player's Start-over goes back to the margin. The test goes back to the Collection page and closes
 * the player.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Abstractions.Mapper;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class CatchupStartOverTests
    {
        [Fact]
        public async Task CatchupStartsAtTheMarginAndStartOverGoesBackThere()
        {
            var started = await StartedApp.Current;
            await PlaybackTests.OpenAsync(started, await YesterdaysAsync(started, "jal-one"));
            var player = started.Container.Resolve<IPlayerManagerServiceXf>();
            try
            {
                await PlaybackTests.PlayingAsync(player);
                var controller = PlaybackTests.Controller(player);
                var margin = 5 * 60; // the stand-in's Video.Pvr.General.StartTimeMinutesMargin
                Assert.Equal(TimeSpan.FromSeconds(margin), controller.Model.TimeModel.StartPositionSpan);
                await PlaybackTests.Until(() => controller.Model.TimeModel.Progress >= margin);

                controller.SeekForwardCommand.Execute(null);
                await PlaybackTests.Until(() => player.Resolve<IPlayerLogic>().GetProgress() >= margin + 30);
                controller.StartOverCommand.Execute(null);
                Assert.Equal(margin, controller.Model.TimeModel.Progress);
                await PlaybackTests.Until(() => player.Resolve<IPlayerLogic>().GetProgress() < margin + 30);
            }
            finally
            {
                await PlaybackTests.LeaveAsync(started);
            }
        }

        // A programme of the channel that ended yesterday, as the app's EPG gives it, as a tile in hand.
        private static async Task<AssetModel> YesterdaysAsync(StartedApp started, string channel)
        {
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var epg = scope.Resolve<IEpgTileApiConnector>();
                var programmes = await epg.GetProgramsByChannelsAsync(DateTimeOffset.Now.Date.AddDays(-1), new[] { channel });
                var programme = (await epg.GetProgramsAsync<ProgramDataModel>(programmes[channel])).First(p => p.Stop < DateTimeOffset.Now.Date);
                return scope.Resolve<IMapper>().Map<ProgramDataModel, AssetModel>(programme, true);
            }
        }
    }
}
