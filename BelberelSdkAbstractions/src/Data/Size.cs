/*
 * A width and a height in device independent units.
 */
namespace Belberel.Sdk.Abstractions.Data
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }
    }
}
