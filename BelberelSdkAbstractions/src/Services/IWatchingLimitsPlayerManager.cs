/*
 * Declares starting and stopping a limit timer; being IDisposable, holders should dispose it.
 */
using System;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IWatchingLimitsPlayerManager : IDisposable
    {
        void StartLimitTimer();

        void StopLimitTimer();
    }
}
