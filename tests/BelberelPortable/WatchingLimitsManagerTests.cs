/*
 * The device watching limit: on only when the backend allows it and the user set it, counted while playing, reported once reached.
 */
using System.Collections.Generic;
using System.Threading;
using Autofac;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    public class WatchingLimitsManagerTests
    {
        private static IWatchingLimitsManager Create(bool allowedByBackend)
        {
            var container = BelberelPortableContainer.Build();
            container.Resolve<ISettingsManager>().SetSettings(new Dictionary<string, object>
            {
                ["Dordenor.Belberel.User.Player.WatchTimeLimitsEnabled"] = allowedByBackend,
                ["Dordenor.Belberel.User.Player.WatchTimeLimits"] = JObject.Parse("{\"TimeLimits\":[30,60,120]}")
            });

            return container.Resolve<IWatchingLimitsManager>();
        }

        [Fact]
        public void LimitCountsOnlyWhenTheBackendAllowsIt()
        {
            var manager = Create(false);
            manager.EnableWatchingLimit(30);

            Assert.False(manager.IsWatchingLimitEnabled);
            Assert.Equal(new[] { 30, 60, 120 }, manager.TimeLimitsArray);

            manager = Create(true);
            manager.EnableWatchingLimit(30);

            Assert.True(manager.IsWatchingLimitEnabled);
            Assert.False(manager.IsWatchingLimitExceeded);
            Assert.Equal(0, manager.WatchedTimeInSecondsValue);

            manager.DisableWatchingLimit();
            Assert.False(manager.IsWatchingLimitEnabled);
        }

        [Fact]
        public void ReachedLimitIsReportedWhenPlaybackStarts()
        {
            var manager = Create(true);
            manager.EnableWatchingLimit(0);
            var reported = new ManualResetEventSlim();
            manager.WatchingLimitExceeded += (s, exceeded) => reported.Set();

            manager.StartLimitTimer();

            Assert.True(manager.IsWatchingLimitExceeded);
            Assert.True(reported.Wait(1000));
            manager.StopLimitTimer();
        }
    }
}
