/*
 * Declares timeshift control for a PlayerModel. It covers margin and scroll-step settings in
 * seconds or minutes; seeking backward, forward, to a time or to live; starting over; and buffered
 * or timeshifted progress relative to an optional start time.
 */
using System;
using Belberel.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface ITimeshiftManager
    {
        int StartTimeTimeshiftSecondsMargin { get; }
        int BackwardScrollSeconds { get; }
        int ForwardScrollSeconds { get; }
        int StartTimeMinutesMargin { get; }
        bool CheckIsBeforeAllowedBuffer();
        void ForceTimeshiftEnabledState(bool timeshiftState);
        long GetBufferedProgress(DateTimeOffset? startTime);
        int GetTimeShiftOffsetSeconds();
        double GetTimeshiftedProgress(DateTimeOffset? startTime);
        double SeekBackward();
        double SeekForward();
        void SeekToLive();
        /// <summary>
        /// Takes seconds as a double and, like the other seek calls, returns a double.
        /// </summary>
        double SeekToTime(double seekSeconds);
        void SetupModelForTimeshift(PlayerModel playerModel, bool allowSeekOnStartup);
        int StartOver();
        void UpdateTimeshiftFlag();
    }
}
