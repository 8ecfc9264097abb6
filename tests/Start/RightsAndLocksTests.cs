/*
 * The user's rights and locks on the started app: a premium title stays playable after a playback refreshes the user's
 * products, a locked channel locks its own programme but no VOD, and a title limited to regions plays only in the user's
 * region. Each test leaves the app logged out and unlocked.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Belberel.Sdk.Abstractions.Models.RestrictedContent;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using DordenorGo.Sdk.XF.Pages;
using Xunit;
using static Jaldavel.Tests.Start.PlaybackTests;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class RightsAndLocksTests
    {
        [Fact]
        public async Task PremiumTitleCanStillBePlayedAfterAPlayback()
        {
            var started = await StartedApp.Current;
            await AsUserAsync(started, "premium@jaldavel.example", "premium1234", async () =>
            {
                var users = started.Container.Resolve<IUserManager>();
                var contents = users.UserProfile.Contents;
                var player = await TapAsync(started, "deep-blue-line");
                try
                {
                    await PlayingAsync(player);

                    // after it starts the title the player updates the user's products from the backend
                    await Until(() => users.UserProfile.Contents != contents);
                }
                finally
                {
                    await LeaveAsync(started);
                }

                var tile = ((CollectionPage)started.FrontPage).Tiles.Single(t => t.Codename == "cold-harbour");
                using (var scope = started.Container.BeginLifetimeScope())
                {
                    Assert.True((await scope.Resolve<IPermissionService>().CheckUserPermissionAsync(tile)).CanPlay);
                }
            });
        }

        [Fact]
        public async Task LockedChannelLocksItsProgrammeAndNoVod()
        {
            var started = await StartedApp.Current;
            var locks = started.Container.Resolve<IBlockedContentManager>();
            var channel = new EntityIdentifier { Codename = "jal-two" };
            await AsUserAsync(started, "demo@jaldavel.example", "demo1234", async () =>
            {
                Assert.True(await locks.AddToContentListAsync("locked-channels", channel, null));
                try
                {
                    var vod = (IRestrictedContentModel)((CollectionPage)started.FrontPage).Tiles.Single(t => t.Codename == "little-fox");
                    var programme = await OnAirAsync(started, "jal-two");
                    using (var scope = started.Container.BeginLifetimeScope())
                    {
                        var restrictions = scope.Resolve<IRestrictedContentPermissionService>();
                        Assert.False((await restrictions.GetLockedContentResultAsync(vod)).IsChannelLocked);
                        Assert.True((await restrictions.GetLockedContentResultAsync(programme)).IsChannelLocked);
                    }
                }
                finally
                {
                    await locks.DeleteFromContentListAsync("locked-channels", channel, null);
                }
            });
        }

        [Fact]
        public async Task TitleLimitedToAnotherRegionCannotBePlayed()
        {
            var started = await StartedApp.Current;
            var page = (CollectionPage)started.FrontPage;
            await page.Loading;
            var tiles = page.Tiles.Where(t => t.Codename == "market-day" || t.Codename == "river-song").ToList();

            // a logout clears the regions, so the user's profile gives them ("pl", as the bootstrap does for 127.x)
            await AsUserAsync(started, "demo@jaldavel.example", "demo1234", async () =>
            {
                using (var scope = started.Container.BeginLifetimeScope())
                {
                    // as the TV guide asks for its tiles' statuses
                    var statuses = await scope.Resolve<IPermissionService>().CheckUserPermissionAsync(tiles);
                    Assert.False(statuses["market-day"].IsAllowedInRegion);
                    Assert.False(statuses["market-day"].CanPlay);
                    Assert.True(statuses["river-song"].IsAllowedInRegion);
                    Assert.True(statuses["river-song"].CanPlay);
                }
            });
        }
    }
}
