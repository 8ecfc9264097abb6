/*
 * Watching limit set on the device: counts the seconds watched while the timer runs and reports when the limit is reached.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Dordenor.Sdk.Abstractions.Services;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Infrastructure;
using Xamarin.Essentials;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class WatchingLimitsManager : IWatchingLimitsManager
    {
        private readonly object locker = new object();
        private readonly ISettingsManager settingsManager;
        private Timer limitTimer;
        private DateTimeOffset? timerStartTime;

        public WatchingLimitsManager(ISettingsManager settingsManager)
        {
            this.settingsManager = settingsManager;
        }

        public event EventHandler<bool> WatchingLimitExceeded;

        public int WatchedTimeInSecondsValue
        {
            get
            {
                lock (this.locker)
                {
                    var runningSeconds = this.timerStartTime.HasValue ? (int)(DateTimeOffset.Now - this.timerStartTime.Value).TotalSeconds : 0;

                    return Preferences.Get(PlayerConstants.CrossSettingsKeys.WatchedTimeInSeconds, 0) + runningSeconds;
                }
            }
        }

        public int[] TimeLimitsArray
        {
            get
            {
                var limits = this.settingsManager.GetSetting<Dictionary<string, int[]>>(PlayerConstants.ApiSettingsKeys.WatchTimeLimitsArray, null);

                return limits != null && limits.TryGetValue(PlayerConstants.ApiSettingsKeys.WatchTimeLimitsArrayKey, out var values) && values != null ? values : new int[0];
            }
        }

        public bool IsWatchingLimitEnabled =>
            this.settingsManager.GetSetting(PlayerConstants.ApiSettingsKeys.IsWatchTimeLimitsEnabled, false)
            && Preferences.Get(PlayerConstants.CrossSettingsKeys.IsWatchingLimitEnabled, false);

        public bool IsWatchingLimitExceeded => this.IsWatchingLimitEnabled && this.WatchedTimeInSecondsValue >= this.LimitInSeconds;

        private int LimitInSeconds => Preferences.Get(PlayerConstants.CrossSettingsKeys.WatchingLimitForDevice, 0) * 60;

        public void EnableWatchingLimit(int timeLimitInMinutes)
        {
            this.StopLimitTimer();
            Preferences.Set(PlayerConstants.CrossSettingsKeys.WatchingLimitForDevice, timeLimitInMinutes);
            Preferences.Set(PlayerConstants.CrossSettingsKeys.IsWatchingLimitEnabled, true);
            this.ResetWatchedTimeValue();
        }

        public void DisableWatchingLimit()
        {
            this.StopLimitTimer();
            Preferences.Set(PlayerConstants.CrossSettingsKeys.IsWatchingLimitEnabled, false);
        }

        public void ResetWatchedTimeValue()
        {
            lock (this.locker)
            {
                Preferences.Set(PlayerConstants.CrossSettingsKeys.WatchedTimeInSeconds, 0);
                if (this.timerStartTime.HasValue)
                {
                    this.timerStartTime = DateTimeOffset.Now;
                    this.limitTimer?.Change(TimeSpan.FromSeconds(this.LimitInSeconds), Timeout.InfiniteTimeSpan);
                }
            }
        }

        public void StartLimitTimer()
        {
            if (!this.IsWatchingLimitEnabled)
            {
                return;
            }

            if (this.IsWatchingLimitExceeded)
            {
                this.WatchingLimitExceeded?.Invoke(this, true);
                return;
            }

            lock (this.locker)
            {
                if (this.timerStartTime.HasValue)
                {
                    return;
                }

                var remaining = TimeSpan.FromSeconds(this.LimitInSeconds - Preferences.Get(PlayerConstants.CrossSettingsKeys.WatchedTimeInSeconds, 0));
                this.timerStartTime = DateTimeOffset.Now;
                this.limitTimer = new Timer(_ => this.OnLimitReached(), null, remaining, Timeout.InfiniteTimeSpan);
            }
        }

        public void StopLimitTimer()
        {
            lock (this.locker)
            {
                if (!this.timerStartTime.HasValue)
                {
                    return;
                }

                var watched = this.WatchedTimeInSecondsValue;
                this.limitTimer?.Dispose();
                this.limitTimer = null;
                this.timerStartTime = null;
                Preferences.Set(PlayerConstants.CrossSettingsKeys.WatchedTimeInSeconds, watched);
            }
        }

        private void OnLimitReached()
        {
            this.StopLimitTimer();
            this.WatchingLimitExceeded?.Invoke(this, true);
        }
    }
}
