/*
 * A tile model shown on screen: its id, type and layout kind.
 */
namespace Dordenor.Sdk.Abstractions.Models
{
    public interface IBaseTileModel
    {
        string Id { get; set; }

        string Type { get; set; }

        string MobileLayoutKind { get; set; }

        string Codename { get; set; }

        int OriginEntityId { get; set; }

        object AdditionalData { get; set; }

        string ImageRole { get; set; }

        double TileWidth { get; set; }

        double TileHeight { get; set; }
    }
}
