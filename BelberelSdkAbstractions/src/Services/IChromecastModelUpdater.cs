/*
 * Starts and stops cast model updates and pushes a visible progress time.
 */
using System;

namespace Belberel.Sdk.Abstractions.Services
{
    public interface IChromecastModelUpdater
    {
        void StartUpdating();

        void StopUpdating();

        void UpdateCastVisibleProgress(TimeSpan progress);
    }
}
