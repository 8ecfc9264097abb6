/*
 * One player layer with enable state, a relayout flag, a click action, and immediate or animated
 * measurement updates.
 */
using System;
using System.Threading.Tasks;
using Belberel.Sdk.Abstractions.Data;

namespace Belberel.Sdk.Abstractions.Infrastructure
{
    public interface IPlayerViewLayer
    {
        bool IsEnabled { get; }

        bool Relayout { get; set; }

        Action OnClick { get; set; }

        void Disable();

        void Enable();

        void SetMeasurements(PlayerMeasurements deviceIndependentMeasurements, PlayerMeasurements nativeMeasurements);

        /// <summary>
        /// Unlike SetMeasurements, the animated variant takes only native measurements.
        /// </summary>
        Task AnimateSetMeasurementsAsync(PlayerMeasurements nativeMeasurements, double duration);
    }
}
