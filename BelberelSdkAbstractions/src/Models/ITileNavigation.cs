/*
 * Exposes a tile's read-only navigation model.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileNavigation
    {
       BelberelNavigationModel AssetNavigationParameter { get; }
    }
}
