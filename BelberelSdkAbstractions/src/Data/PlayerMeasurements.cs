/*
 * Position, size and rotation of the player or one of its layers.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class PlayerMeasurements
    {
        public double Left { get; set; }

        public double Top { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Rotation { get; set; }

        public bool DeviceHasNotch { get; set; }
    }
}
