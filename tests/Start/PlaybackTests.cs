/*
 * Playback on the started app: a tapped Collection tile opens its asset page, which plays the title through the
 * backend stand-in's acquire-content answer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Controllers;
using Belberel.Sdk.XF.Services;
using Dordenor.Sdk.Portable.Infrastructure;
using DordenorGo.Sdk.XF.Pages;
using Autofac;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class PlaybackTests
    {
        [Fact]
        public async Task TappedTilePlaysTheTitle()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "the-long-road");
            try
            {
                await Until(() => player.PlayerScopeIsLife && player.Resolve<IPlayerLogic>().IsPlaying);
                Assert.StartsWith(started.Backend.BaseUrl, player.Resolve<IPlayerLogic>().PlaybackData.PlaybackItems[0].StreamUrl);
                var model = player.Resolve<IPlayerController>().Model;
                Assert.Equal(TimeSpan.FromMinutes(112), model.TimeModel.Duration);
                Assert.Equal(TimeSpan.Zero, model.TimeModel.StartPositionSpan);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        // Taps the Collection tile of a title, as often as a user would until its asset page opens.
        private static async Task<IPlayerManagerServiceXf> TapAsync(StartedApp started, string codename)
        {
            var collection = (CollectionPage)started.FrontPage;
            await collection.Loading;
            var index = collection.Tiles.ToList().FindIndex(t => t.Codename == codename);
            await Until(() =>
            {
                ((ListView)collection.Content).NotifyRowTapped(index, null);
                return started.FrontPage is AssetPage;
            });
            return started.Container.Resolve<IPlayerManagerServiceXf>();
        }

        // Goes back to the Collection page and closes the player, as a user would.
        private static async Task LeaveAsync(StartedApp started)
        {
            started.App.MainPage.SendBackButtonPressed();
            var player = started.Container.Resolve<IPlayerManagerServiceXf>();
            if (player.PlayerScopeIsLife)
            {
                Controller(player).ClosePlayerCommand.Execute(null);
            }

            await Until(() => started.FrontPage is CollectionPage && !player.PlayerScopeIsLife);
        }

        private static BelberelPlayerController Controller(IPlayerManagerServiceXf player) => (BelberelPlayerController)player.Resolve<IPlayerController>();

        private static async Task Until(Func<bool> condition, int seconds = 10)
        {
            for (var i = 0; i < seconds * 20 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(condition());
        }
    }
}
