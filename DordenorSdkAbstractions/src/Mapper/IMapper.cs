/*
 * Copies data from one model object to another with the registered maps.
 */
using System;

namespace Dordenor.Sdk.Abstractions.Mapper
{
    public interface IMapper
    {
        object Map(Type sourceType, Type destinationType, object source, bool isMainMap = true);

        void Map(Type sourceType, Type destinationType, object source, object destination, bool isMainMap = true);

        void Map<TSource, TDestination>(TSource source, TDestination destination, bool isMainMap = true);

        TDestination Map<TSource, TDestination>(TSource source, bool isMainMap = true);
    }
}
