/*
 * Playback on the started app: a tapped Collection tile (or a tile opened by the player's page key) opens its asset
 * page, which plays the title from the backend stand-in's acquire-content answer; the player's commands, the back
 * button and a cast session act on it. Each test goes back to the Collection page and closes the player.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Cast.Framework;
using Android.Support.V7.App;
using Autofac;
using Belberel.Sdk.Abstractions.Controllers;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Lib.Droid.Infrastructure;
using Belberel.Sdk.XF.Controllers;
using Belberel.Sdk.XF.Services;
using Com.Google.Android.Exoplayer2;
using Com.Google.Android.Exoplayer2.UI;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.XF.Services;
using DordenorGo.Sdk.XF.Pages;
using Xamarin.Forms;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class PlaybackTests
    {
        [Fact]
        public async Task TappedTilePlaysTheTitleFromItsStart()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "the-long-road");
            try
            {
                await PlayingAsync(player);
                Assert.StartsWith(started.Backend.BaseUrl + "media/the-long-road", player.Resolve<IPlayerLogic>().PlaybackData.PlaybackItems[0].StreamUrl);
                Assert.Equal(TimeSpan.FromMinutes(112), Controller(player).Model.TimeModel.Duration);
                Assert.Equal(TimeSpan.Zero, Controller(player).Model.TimeModel.StartPositionSpan);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task PaidTitleIsRefusedToAGuestAndPlaysForAUserWithItsProduct()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "deep-blue-line");
            try
            {
                await Until(() => Dialog.Showing.Length == 1);
                Assert.EndsWith("(9505)", Dialog.Showing[0].Text);
                ((AlertDialog)Dialog.Showing[0]).Click(DialogButtonType.Positive);
                Assert.False(player.PlayerScopeIsLife && player.Resolve<IPlayerLogic>().IsPlaying);
            }
            finally
            {
                await LeaveAsync(started);
            }

            await AsUserAsync(started, "premium@jaldavel.example", "premium1234", async () =>
            {
                try
                {
                    player = await TapAsync(started, "deep-blue-line");
                    await PlayingAsync(player);
                    Assert.Empty(Dialog.Showing);
                }
                finally
                {
                    await LeaveAsync(started);
                }
            });
        }

        [Fact]
        public async Task SubtitleAndAudioTrackSelected()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "the-long-road");
            try
            {
                await PlayingAsync(player);
                var controller = Controller(player);
                controller.AudioSelectedCommand.Execute(controller.Model.AudioSettings.Tracks.Single(t => t.Name == "Angielski"));
                controller.SubtitleSelectedCommand.Execute(controller.Model.SubtitleSettings.Tracks.Single(t => t.Name == "PL"));

                var selections = ((SimpleExoPlayer)((PlayerView)player.Resolve<IDroidPlayerViewLayer>().LayerView).Player).CurrentTrackSelections;
                Assert.Equal(new[] { null, "en", "pl" }, Enumerable.Range(0, selections.Length).Select(i => selections.Get(i)?.SelectedFormat.Language));

                // The player keeps the choices as the user's preferences meanwhile; leaving at once would cut that short.
                await Task.Delay(500);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task SoundComesBackAfterABlockedAuditionMessageShownTwice()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "the-long-road");
            try
            {
                await PlayingAsync(player);
                var blocked = player.Resolve<IBlockedAuditionOnPlayerManager>();
                blocked.ShowMessageOnPlayer("isBlackouted");
                blocked.ShowMessageOnPlayer("isBlackouted");
                blocked.HideMessageOnPlayer();

                var exoPlayer = (SimpleExoPlayer)((PlayerView)player.Resolve<IDroidPlayerViewLayer>().LayerView).Player;
                Assert.Equal(1f, exoPlayer.Volume);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task ChannelSeeksBackAndReturnsToLive()
        {
            var started = await StartedApp.Current;
            await OpenAsync(started, await OnAirAsync(started, "jal-one"));
            var player = started.Container.Resolve<IPlayerManagerServiceXf>();
            try
            {
                await PlayingAsync(player);
                var controller = Controller(player);
                var timeshift = player.Resolve<ITimeshiftManager>();
                await Until(() => controller.Model.TimeModel.Progress > 0);
                var live = timeshift.GetTimeShiftOffsetSeconds();

                controller.SeekBackwardCommand.Execute(null);
                Assert.True(controller.Model.TimeshiftModel.IsInTimeShiftMode);
                Assert.InRange(timeshift.GetTimeShiftOffsetSeconds(), live + 14, live + 16);

                controller.BackToLiveCommand.Execute(null);
                Assert.False(controller.Model.TimeshiftModel.IsInTimeShiftMode);
                Assert.InRange(timeshift.GetTimeShiftOffsetSeconds(), live - 1, live + 1);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task FullscreenAndBackToTheWindow()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                var container = player.Resolve<IPlayerContainer>();

                Controller(player).TransformToFullscreenCommand.Execute(null);
                await Until(() => container.CurrentPlayerState == "Fullscreen");
                Assert.Equal(Android.Content.Res.Orientation.Landscape, started.Activity.Resources.Configuration.Orientation);

                started.App.MainPage.SendBackButtonPressed();
                await Until(() => container.CurrentPlayerState == "Window");
                Assert.Equal(Android.Content.Res.Orientation.Portrait, started.Activity.Resources.Configuration.Orientation);
                Assert.IsType<AssetPage>(started.FrontPage);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task PauseAndResume()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                Controller(player).PauseCommand.Execute(null);
                await Until(() => !player.Resolve<IPlayerLogic>().IsPlaying);
                Controller(player).PlayCommand.Execute(null);
                await PlayingAsync(player);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task CastSessionPlaysTheTitleOnTheReceiver()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "the-long-road");
            var cast = started.Container.Resolve<IChromecastService>();
            var sessions = CastContext.GetSharedInstance(started.Activity).SessionManager;
            try
            {
                await PlayingAsync(player);
                Assert.True(cast.IsChromecastFeatureAvailable);
                sessions.StartSession(null);

                await Until(() => cast.IsCastingMedia && cast.Duration > 0);
                Assert.Equal("the-long-road", cast.CurrentMediaCodename);
                Assert.Equal(112 * 60, cast.Duration);
                Assert.False(player.Resolve<IPlayerLogic>().IsPlaying);
            }
            finally
            {
                sessions.EndCurrentSession(true);
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task UnknownCodenameEndsInTheBackendsErrorAlert()
        {
            var started = await StartedApp.Current;
            await OpenAsync(started, new AssetModel { Codename = "no-such-title", Title = "No such title", AssetType = AssetType.Vod });
            try
            {
                await Until(() => Dialog.Showing.Length == 1);
                Assert.EndsWith("(404)", Dialog.Showing[0].Text);
                ((AlertDialog)Dialog.Showing[0]).Click(DialogButtonType.Positive);
                Assert.Empty(Dialog.Showing);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task PlayingTheSameTitleAgainLeavesNoBufferingBehind()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                var controller = Controller(player);
                await Until(() => !controller.Model.IsBuffering);

                await player.Resolve<IPlayerService>().PlayFromCodenameAsync("little-fox");

                Assert.True(player.Resolve<IPlayerLogic>().IsPlaying);
                Assert.False(controller.Model.IsBuffering);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task AFailedCacheStepLeavesThePlayerStartable()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                await Assert.ThrowsAsync<InvalidOperationException>(() => player.BeginPlayerScopeAsync(() => throw new InvalidOperationException("cache full")));

                var begin = player.BeginPlayerScopeAsync();
                Assert.Same(begin, await Task.WhenAny(begin, Task.Delay(TimeSpan.FromSeconds(10))));
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        // Taps the Collection tile of a title, as often as a user would until its asset page opens.
        internal static async Task<IPlayerManagerServiceXf> TapAsync(StartedApp started, string codename)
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

        // The channel's programme on air, as the app's EPG gives it, as a tile in hand.
        internal static async Task<AssetModel> OnAirAsync(StartedApp started, string channel)
        {
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var programme = (await scope.Resolve<IEpgTileApiConnector>().GetNextProgramsForChannelsAsync<ProgramDataModel>(new[] { channel }))[channel].First();
                return scope.Resolve<IMapper>().Map<ProgramDataModel, AssetModel>(programme, true);
            }
        }

        // Opens the asset page of a tile in hand by the player's page key.
        internal static async Task OpenAsync(StartedApp started, IPlayAssetModel tile)
        {
            var pages = started.Container.Resolve<INavigationService>().NavigationPages;
            var key = started.Container.Resolve<PlayerConfig>().AssetPageKey;
            await Until(() =>
            {
                pages.NavigateToAsync(key, tile);
                return started.FrontPage is AssetPage;
            });
        }

        // Goes back to the Collection page and closes the player, as a user would.
        internal static async Task LeaveAsync(StartedApp started)
        {
            started.App.MainPage.SendBackButtonPressed();
            var player = started.Container.Resolve<IPlayerManagerServiceXf>();
            if (player.PlayerScopeIsLife)
            {
                Controller(player).ClosePlayerCommand.Execute(null);
            }

            await Until(() => started.FrontPage is CollectionPage && !player.PlayerScopeIsLife);
        }

        // Signs the user in for the job and out after it.
        internal static async Task AsUserAsync(StartedApp started, string login, string password, Func<Task> job)
        {
            var users = started.Container.Resolve<IUserManager>();
            Assert.True(await users.AuthenticateAsync(login, password, null, false));
            try
            {
                await job();
            }
            finally
            {
                await users.LogoutAsync();
            }
        }

        internal static Task PlayingAsync(IPlayerManagerServiceXf player) => Until(() => player.PlayerScopeIsLife && player.Resolve<IPlayerLogic>().IsPlaying);

        internal static BelberelPlayerController Controller(IPlayerManagerServiceXf player) => (BelberelPlayerController)player.Resolve<IPlayerController>();

        internal static async Task Until(Func<bool> condition) => Assert.True(await Eventually.Holds(condition));
    }
}
