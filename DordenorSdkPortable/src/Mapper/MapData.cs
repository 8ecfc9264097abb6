/*
 * One registered map between a source and a destination type, with its base and custom copy actions.
 */
using System;
using Dordenor.Sdk.Abstractions.Mapper;

namespace Dordenor.Sdk.Portable.Mapper
{
    public class MapData<TSource, TDestination> : IMapData<TSource, TDestination>
    {
        public MapData(Action<TSource, TDestination> baseMapAction, Action<TSource, TDestination> customMapAction)
        {
            this.BaseMapAction = baseMapAction;
            this.CustomMapAction = customMapAction;
        }

        public Type SourceType => typeof(TSource);

        public Type DestinationType => typeof(TDestination);

        public Action<TSource, TDestination> BaseMapAction { get; }

        public Action<TSource, TDestination> CustomMapAction { get; }
    }
}
