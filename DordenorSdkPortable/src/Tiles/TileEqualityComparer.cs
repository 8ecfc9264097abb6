/*
 * Treats two tile data models as equal when both Id and Type match. The hash is built from the
 * same two fields, so equal models always hash alike.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.DataModels;

namespace Dordenor.Sdk.Portable.Tiles
{
    public class TileEqualityComparer<TDataModel> : IEqualityComparer<TDataModel> where TDataModel : BaseTileDataModel
    {
        public bool Equals(TDataModel x, TDataModel y)
        {
            return x.Id == y.Id && x.Type == y.Type;
        }

        public int GetHashCode(TDataModel obj)
        {
            return (obj.Id + obj.Type).GetHashCode();
        }
    }
}
