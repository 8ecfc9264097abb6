/*
 * Keeps the registered maps and hands out their copy actions.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Mapper
{
    public interface IMapperConfiguration
    {
        void AddMap<TSource, TDestination>(Action<TSource, TDestination> baseAction, Action<TSource, TDestination> customAction = null);

        Action<TSource, TDestination> GetMapAction<TSource, TDestination>(TSource source, TDestination destination, bool isMainMap);

        Action<TSource, TDestination> GetMapAction<TSource, TDestination>();

        Action<TSource, TDestination> GetBaseMapAction<TSource, TDestination>();

        Action<TSource, TDestination> GetCustomMapAction<TSource, TDestination>();
    }
}
