/*
 * A point with double coordinates.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
