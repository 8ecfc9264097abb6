/*
 * The source and destination types of one registered map.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Mapper
{
    public interface IMapData
    {
        Type SourceType { get; }

        Type DestinationType { get; }
    }
}
