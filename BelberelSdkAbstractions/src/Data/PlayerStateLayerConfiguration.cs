/*
 * How one player layer is laid out in a player state.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class PlayerStateLayerConfiguration
    {
        public PlayerMeasurements DeviceIndependentMeasurements { get; set; }

        public PlayerMeasurements NativeMeasurements { get; set; }

        public bool HideOnTransform { get; set; }
    }
}
