/*
 * Cover image height and width as settable doubles.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ICoverImageSizeModel
    {
        double CoverImageHeight { get; set; }

        double CoverImageWidth { get; set; }
    }
}
