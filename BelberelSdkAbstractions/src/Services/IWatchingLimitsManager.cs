/*
 * Declares a watching-time limit: enabling it with a limit, disabling it, resetting watched time,
 * starting and stopping a timer, and an event carrying a bool.
 */
using System;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IWatchingLimitsManager
    {
        /// <summary>
        /// Watched time is exposed in seconds, while EnableWatchingLimit takes minutes.
        /// </summary>
        int WatchedTimeInSecondsValue { get; }
        int[] TimeLimitsArray { get; }
        bool IsWatchingLimitEnabled { get; }
        bool IsWatchingLimitExceeded { get; }

        void EnableWatchingLimit(int timeLimitInMinutes);
        void DisableWatchingLimit();
        void ResetWatchedTimeValue();
        void StartLimitTimer();
        void StopLimitTimer();
        event EventHandler<bool> WatchingLimitExceeded;
    }
}
