/*
 * Live playback that the user's rights restrict, on the started app with a user logged in: when the programme on air
 * ends and the channel moves on to one on a channel the user locked, the player asks for the PIN and closes when the
 * user cancels; on a channel without network recording the player offers no recording of the programme on air. Each
 * test goes back to the Collection page, closes the player and logs out.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Support.V7.App;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Services;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Services;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class RestrictedPlaybackTests
    {
        [Fact]
        public async Task ProgrammeChangeOnALockedChannelAsksForThePinAndCancellingClosesThePlayer()
        {
            var started = await StartedApp.Current;
            var locks = started.Container.Resolve<IBlockedContentManager>();
            var channel = new EntityIdentifier { Codename = "jal-two" };
            await PlaybackTests.AsUserAsync(started, "demo@jaldavel.example", "demo1234", async () =>
            {
                Assert.True(await locks.AddToContentListAsync("locked-channels", channel, null));
                try
                {
                    // the programme on air as the app got it before the broadcaster cut it short: it ends in a moment
                    var programme = await PlaybackTests.OnAirAsync(started, "jal-two");
                    programme.Stop = DateTimeOffset.Now.AddSeconds(5);
                    await PlaybackTests.OpenAsync(started, programme);
                    var player = started.Container.Resolve<IPlayerManagerServiceXf>();
                    await PlaybackTests.PlayingAsync(player);
                    Assert.Empty(Dialog.Showing);

                    // the live player looks at the programme every ten seconds
                    Assert.True(await Eventually.Holds(() => Dialog.Showing.Length > 0) || await Eventually.Holds(() => Dialog.Showing.Length > 0));
                    var pin = (AlertDialog)Dialog.Showing.Single();
                    Assert.Equal(started.Container.Resolve<IStringsService>().Format("sdk.confirmYourPin"), pin.Title);
                    pin.Click(DialogButtonType.Negative);
                    await PlaybackTests.Until(() => !player.PlayerScopeIsLife);
                }
                finally
                {
                    await PlaybackTests.LeaveAsync(started);
                    await locks.DeleteFromContentListAsync("locked-channels", channel, null);
                }
            });
        }

        [Fact]
        public async Task ChannelWithoutNetworkRecordingOffersNoRecordingOfTheProgrammeOnAir()
        {
            var started = await StartedApp.Current;
            await PlaybackTests.AsUserAsync(started, "demo@jaldavel.example", "demo1234", async () =>
            {
                try
                {
                    await PlaybackTests.OpenAsync(started, await PlaybackTests.OnAirAsync(started, "jal-info"));
                    var player = started.Container.Resolve<IPlayerManagerServiceXf>();
                    await PlaybackTests.PlayingAsync(player);

                    var recording = PlaybackTests.Controller(player).Model.RecordingModel;
                    var record = started.Container.Resolve<IStringsService>().Format("sdk.recordLabel");
                    Assert.False(await Eventually.Holds(() => recording.RecordButtonVisibility && recording.RecordButtonDescription == record));
                }
                finally
                {
                    await PlaybackTests.LeaveAsync(started);
                }
            });
        }
    }
}
