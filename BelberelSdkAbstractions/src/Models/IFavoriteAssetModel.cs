/*
 * Favorite state of an asset, with a read-only flag for the toggle's visibility.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface IFavoriteAssetModel
    {
        bool IsFavorite { get; set; }

        bool IsToggleFavoritesControlVisible { get; }

        string Title { get; set; }

        string  Codename { get; set; }
    }
}
