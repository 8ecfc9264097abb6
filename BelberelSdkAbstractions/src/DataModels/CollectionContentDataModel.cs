/*
 * A collection an asset is part of.
 */
using Dordenor.Sdk.Abstractions.DataModels;

namespace Belberel.Sdk.Abstractions.DataModels
{
    public class CollectionContentDataModel : BaseDataModel
    {
    }
}
