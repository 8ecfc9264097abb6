/*
 * Genre and title description text for a tile.
 */
namespace Belberel.Sdk.Abstractions.Models
{
    public interface ITileMetadata
    {
        string Genre { get; set; }

        string TitleDescription { get; set; }
    }
}
