/*
 * Start and end points of a rotated line.
 */
namespace Dordenor.Sdk.Abstractions.Data
{
    public class Coordinates
    {
        public double X0 { get; set; }

        public double Y0 { get; set; }

        public double X1 { get; set; }

        public double Y1 { get; set; }
    }
}
