/*
 * Starting values of a player transform and how far each goes at the end of the move.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public class PlayerTransformProperties
    {
        public double StartingX { get; set; }

        public double StartingY { get; set; }

        public double XDifference { get; set; }

        public double YDifference { get; set; }

        public double StartingXScale { get; set; }

        public double StartingYScale { get; set; }

        public double XScaleDifference { get; set; }

        public double YScaleDifference { get; set; }

        public double StartingRotation { get; set; }

        public double RotationDifference { get; set; }
    }
}
