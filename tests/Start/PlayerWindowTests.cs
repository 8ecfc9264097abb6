/*
 * The player on the asset page of a tapped Collection tile as the window holds it: at its container's top, going full
 * screen scales the player from the page's own size to the turned page's width, and a title played to its end closes
 * the player scope. Each test goes back to the Collection page with the player closed.
 */
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.Infrastructure;
using Xunit;
using static Jaldavel.Tests.Start.PlaybackTests;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class PlayerWindowTests
    {
        [Fact]
        public async Task FullscreenScalesThePlayerFromTheAssetPagesSize()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                var page = started.FrontPage;
                var width = page.Width;
                var container = player.Resolve<IPlayerContainer>();
                var window = container.PlayerConfiguration.PlayerStatesConfigurationDictionary["Window"].DeviceIndependentMeasurements;

                Controller(player).TransformToFullscreenCommand.Execute(null);
                await Until(() => container.CurrentPlayerState == "Fullscreen");
                var turnedWidth = page.Width;
                var scale = container.GetTransform().ScaleX;
                started.App.MainPage.SendBackButtonPressed();
                await Until(() => container.CurrentPlayerState == "Window");

                Assert.Equal(0, window.Top);
                Assert.Equal(width, window.Width);
                Assert.Equal(turnedWidth, window.Width * scale, 6);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }

        [Fact]
        public async Task TitlePlayedToItsEndClosesThePlayerScope()
        {
            var started = await StartedApp.Current;
            var player = await TapAsync(started, "little-fox");
            try
            {
                await PlayingAsync(player);
                var controller = Controller(player);
                var nearEnd = (float)controller.Model.TimeModel.Duration.Value.TotalSeconds - 2;
                controller.OnSliderChangedCommand.Execute(new SliderChangedEventData(SliderChangedEventType.StartTracking, 0));
                controller.OnSliderChangedCommand.Execute(new SliderChangedEventData(SliderChangedEventType.ProgressChanged, nearEnd));
                controller.OnSliderChangedCommand.Execute(new SliderChangedEventData(SliderChangedEventType.StopTracking, nearEnd));

                await Until(() => !player.PlayerScopeIsLife);
            }
            finally
            {
                await LeaveAsync(started);
            }
        }
    }
}
