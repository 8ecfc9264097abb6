/*
 * A series tile.
 */
namespace Belberel.Sdk.Abstractions.DataModels
{
    public class SeriesDataModel : BaseCollectionDataModel
    {
    }
}
