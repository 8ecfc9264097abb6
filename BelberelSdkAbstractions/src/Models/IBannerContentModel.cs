/*
 * Banner content tile that adds a settable Title to IBaseTileModel.
 */
using Dordenor.Sdk.Abstractions.Models;

namespace Belberel.Sdk.Abstractions.Models
{
    public interface IBannerContentModel : IBaseTileModel
    {
        string Title { get; set; }
    }
}
