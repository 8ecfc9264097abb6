/*
 * Base of the tile models: a tile's id and type.
 */
namespace Dordenor.Sdk.Abstractions.DataModels
{
    public class BaseTileDataModel : BaseDataModel
    {
        public string Id { get; set; }

        public string Type { get; set; }

        public string Codename { get; set; }

        public int OriginEntityId { get; set; }
    }
}
