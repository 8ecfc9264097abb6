/*
 * Turns a list of origin entity ids into tile id and type pairs. Each pair gets the id
 * type.originEntityId and the same type.
 */
using System;
using System.Collections.Generic;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class TypePairCreator : ITypePairCreator
    {
        public IList<TileIdTypePair> GetTypePairs(IList<int> originEntityIds, string type)
        {
            var result = new List<TileIdTypePair>();
            // For type show and ids 5 and 7, the result ids are show.5 and show.7. An empty list
            // gives an empty result.
            foreach (var originEntityId in originEntityIds)
            {
                result.Add(new TileIdTypePair()
                {
                    Id = $"{type}.{originEntityId}",
                    Type = type
                });
            }

            return result;
        }

        public IList<TileIdTypePair> GetTypePairs(IList<int> originEntityIds, string type, string mobileType)
        {
            var result = new List<TileIdTypePair>();
            foreach (var originEntityId in originEntityIds)
            {
                // MobileLayoutKind matches the key under which TilesManager stores layout
                // descriptions.
                result.Add(new TileIdTypePair()
                {
                    Id = $"{type}.{originEntityId}",
                    Type = type,
                    MobileLayoutKind = mobileType
                });
            }

            return result;
        }
    }
}
