/*
 * Maps backend tile types to the types used when reading tiles.
 */
using System.Collections.Generic;

namespace Dordenor.Sdk.Abstractions.AppStart
{
    public interface ITilesMap
    {
        IDictionary<string, string> LoadSerializationTypesMap();
    }
}
