/*
 * Turns origin entity ids into tile id and type pairs.
 */
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ITypePairCreator
    {
        IList<TileIdTypePair> GetTypePairs(IList<int> originEntityIds, string type);

        IList<TileIdTypePair> GetTypePairs(IList<int> originEntityIds, string type, string mobileType);
    }
}
