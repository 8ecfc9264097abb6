/*
 * A tile that groups other tiles (a collection or a series).
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class BaseCollectionDataModel : BaseTileDataModel
    {
    }
}
