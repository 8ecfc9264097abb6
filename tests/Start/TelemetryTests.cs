/*
 * What the started app reports to its outside services: crash reports to the backend stand-in's store endpoint,
 * screen views to analytics, the player's trackers set up from the backend's analytics configuration (a tapped VOD
 * tracked as a VOD), and the text shown for an HTTP error without a message of its own.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Autofac.Features.Indexed;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Common;
using Dordenor.Player.Plugins.Abstractions.Services;
using Dordenor.Player.Plugins.Trackers;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Sentry.Data;
using Dordenor.Sdk.Portable.Services;
using Dordenor.Video.Contracts;
using Plugin.GoogleAnalytics;
using Xunit;

namespace Jaldavel.Tests.Start
{
    [Collection("AppStart")]
    public class TelemetryTests
    {
        [Fact]
        public async Task CapturedExceptionReachesStoreEndpointWithLevelAndRelease()
        {
            var started = await StartedApp.Current;
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var id = await scope.Resolve<ISentryClient>().CaptureAsync(new SentryEvent(new InvalidOperationException("telemetry test"), ErrorLevel.Error));

                var report = started.Backend.CrashReports.Single(r => (string)r["event_id"] == id);
                Assert.Equal("error", (string)report["level"]);
                Assert.Equal(scope.Resolve<AppSettings>().AppVersion, (string)report["release"]);
                Assert.Equal("telemetry test", (string)report["exception"]["values"].Last()["value"]);
            }
        }

        [Fact]
        public async Task CollectionPageSendsItsScreenView()
        {
            var started = await StartedApp.Current;
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var config = scope.Resolve<ISettingsManager>().GetSetting<AnalyticsClientConfig>("Video.Analytics.PlatformAnalyticsClientConfig");

                Assert.Contains("Collection", GoogleAnalytics.Current.Tracker.SentViews);
                Assert.Equal(config.Platforms["android"].gaConfig.WebId, GoogleAnalytics.Current.Config.TrackingId);
            }
        }

        [Fact]
        public async Task PlaybackInitialisesTheConfiguredTrackers()
        {
            var started = await StartedApp.Current;
            var config = started.Container.Resolve<ISettingsManager>().GetSetting<AnalyticsClientConfig>("Video.Analytics.PlatformAnalyticsClientConfig").Platforms["android"];
            var player = await PlaybackTests.TapAsync(started, "the-long-road");
            try
            {
                await PlaybackTests.PlayingAsync(player);
                var trackers = player.Resolve<IIndex<TrackerType, ITrackingService>>();

                var nurago = (NuragoTrackingService)trackers[TrackerType.Nurago];
                Assert.Equal(config.nuragoConfig.PlayerId, nurago.Configuration.PlayerId);
                Assert.Equal(config.nuragoConfig.ConfigUrl, nurago.Configuration.ConfigUrl);
                Assert.Equal("The Long Road", nurago.Metadata.Title);
                Assert.Equal("Additional_content", nurago.Configuration.ClipTypesMappings[nurago.Metadata.VideoType]);
                Assert.Contains("PlayerInitialized", nurago.Events);
                Assert.Equal(config.youboraConfig.AccountName, ((YouboraTrackingService)trackers[TrackerType.Youbora]).Configuration.AccountCode);
            }
            finally
            {
                await PlaybackTests.LeaveAsync(started);
            }
        }

        [Fact]
        public async Task NotFoundWithoutDisplayMessageShowsHttp404Text()
        {
            var started = await StartedApp.Current;
            using (var scope = started.Container.BeginLifetimeScope())
            {
                var shown = new TaskCompletionSource<Android.App.Dialog>();
                EventHandler<Android.App.Dialog> onShown = (s, d) => shown.TrySetResult(d);
                Android.App.Dialog.DialogShown += onShown;
                try
                {
                    // as the API services do: the client on the app's API host, then a method the backend does not have
                    var settings = scope.Resolve<AppSettings>();
                    var httpClient = scope.Resolve<IHttpClientService>();
                    httpClient.SetApiBaseUrl(settings.ApiHost, settings.ApiVersion);
                    var response = await httpClient.DoPostAsync<object, ServiceResponse>(
                        new ApiRequestData<object> { TargetUrl = "Telemetry/NoSuchMethod", ApiRequestArgs = new object() });
                    var handling = scope.Resolve<IResponseHandler>().HandleAsync(response, () => Task.CompletedTask);
                    var dialog = await shown.Task.WaitAsync(TimeSpan.FromSeconds(10));

                    Assert.Equal(scope.Resolve<IStringsService>().Format("sdk.http404"), dialog.Text);
                    Assert.DoesNotContain("{", dialog.Text);
                    ((Android.Support.V7.App.AlertDialog)dialog).Click(Android.Content.DialogButtonType.Negative); // its one button, OK
                    await handling;
                }
                finally
                {
                    Android.App.Dialog.DialogShown -= onShown;
                }
            }
        }
    }
}
