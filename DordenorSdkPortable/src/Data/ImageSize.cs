/*
 * Plain holder for a height and a width as doubles.
 */
namespace Dordenor.Sdk.Portable.Data
{
    public class ImageSize
    {
        public double Height { get; set; }
        public double Width { get; set; }
    }
}
