/*
 * A collection tile.
 */
namespace Belberel.Sdk.Abstractions.DataModels
{
    public class CollectionDataModel : BaseCollectionDataModel
    {
    }
}
