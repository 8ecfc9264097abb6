/*
 * Scale, translation, rotation and opacity applied to the player while it moves between states.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class PlayerTransform
    {
        public double ScaleX { get; set; } = 1;

        public double ScaleY { get; set; } = 1;

        public double TranslationX { get; set; }

        public double TranslationY { get; set; }

        public double Rotation { get; set; }

        public double Alpha { get; set; } = 1;
    }
}
