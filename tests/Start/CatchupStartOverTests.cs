/*
 * Catch-up on the started app: a programme that has ended, opened from its tile, plays from the recording's start
 * margin, the trackers get the programme's length, and the player's Start-over goes back to the margin. The test goes
 * back to the Collection page and closes the player.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.Indexed;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Player.Plugins.Abstractions.Services;
using Dordenor.Player.Plugins.Trackers;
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
            var programme = await YesterdaysAsync(started, "jal-one");
            await PlaybackTests.OpenAsync(started, programme);
            var player = started.Container.Resolve<IPlayerManagerServiceXf>();
            try
            {
                await PlaybackTests.PlayingAsync(player);
                var nurago = (NuragoTrackingService)player.Resolve<IIndex<TrackerType, ITrackingService>>()[TrackerType.Nurago];
                Assert.Equal((programme.Stop - programme.Start).TotalSeconds, nurago.Metadata.DurationSeconds);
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
