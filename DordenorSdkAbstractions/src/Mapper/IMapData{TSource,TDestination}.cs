/*
 * One registered map with its base and custom copy actions.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Mapper
{
    public interface IMapData<TSource, TDestination> : IMapData
    {
        Action<TSource, TDestination> BaseMapAction { get; }

        Action<TSource, TDestination> CustomMapAction { get; }
    }
}
