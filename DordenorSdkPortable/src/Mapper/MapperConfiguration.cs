/*
 * Stores the registered copy actions between model types, one entry per source and destination
 * pair, and hands them out as delegates for MapperService to run. AddMap registers or replaces a
 * pair under a lock shared by every instance. The getters combine the base and custom actions so
 * that the custom one runs second.
 */
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Dordenor.Sdk.Portable.Mapper
{
    public class MapperConfiguration : IMapperConfiguration
    {
        /// <summary>
        /// Static, so one lock guards AddMap across all MapperConfiguration instances and only one
        /// registration changes a list at a time.
        /// </summary>
        private static SemaphoreSlim addSemaphoreSlim = new SemaphoreSlim(1, 1);

        private readonly List<IMapData> mapDatas;
        private IMapData lastUsedMapData;

        public MapperConfiguration()
        {
            mapDatas = new List<IMapData>();
        }

        /// <summary>
        /// Adds mapping from source model to destination model.
        /// </summary>
        /// <typeparam name="TSource">Type of source model.</typeparam>
        /// <typeparam name="TDestination">Type of destination model.</typeparam>
        /// <param name="baseAction">Mapping action from source model to destination model.</param>
        /// <param name="customAction">
        /// Mapping action same as base. This action is applied AFTER base action applying.
        /// So it can override base action mapping.
        /// </param>
        public void AddMap<TSource, TDestination>(Action<TSource, TDestination> baseAction, Action<TSource, TDestination> customAction = null)
        {
            Contract.Requires<ArgumentNullException>(baseAction != null, "MapperConfiguration->AddMap - baseAction parameter is null.");

            Type sourceType = typeof(TSource);
            Type destinationType = typeof(TDestination);

            addSemaphoreSlim.Wait();

            // Registering the same pair again removes the earlier entry first, so the last
            // registration wins and the list holds at most one entry per pair.
            IMapData existMap = mapDatas.FirstOrDefault(m => m.SourceType == sourceType && m.DestinationType == destinationType);

            if (existMap != null)
            {
                mapDatas.Remove(existMap);
            }

            mapDatas.Add(new MapData<TSource, TDestination>(baseAction, customAction));

            addSemaphoreSlim.Release();
        }

        /// <summary>
        /// The source and destination values are never read; they only let the type arguments be
        /// inferred, which MapperService does with dynamic values at runtime. Combining the
        /// delegates yields one action that runs base, then custom. If base sets Name to "A" and
        /// custom sets it to "B", the result is "B". A null on either side leaves just the other,
        /// and with no map the result is null.
        /// </summary>
        public Action<TSource, TDestination> GetMapAction<TSource, TDestination>(TSource source, TDestination destination, bool isMainMap)
        {
            IMapData<TSource, TDestination> mapData = this.GetMapData<TSource, TDestination>(isMainMap);

            return mapData?.BaseMapAction + mapData?.CustomMapAction;
        }

        public Action<TSource, TDestination> GetMapAction<TSource, TDestination>()
        {
            // Passes false, so a missing map returns null instead of failing the contract check.
            IMapData<TSource, TDestination> mapData = this.GetMapData<TSource, TDestination>(false);

            return mapData?.BaseMapAction + mapData?.CustomMapAction;
        }

        public Action<TSource, TDestination> GetBaseMapAction<TSource, TDestination>()
        {
            IMapData<TSource, TDestination> mapData = this.GetMapData<TSource, TDestination>(false);

            return mapData?.BaseMapAction;
        }

        public Action<TSource, TDestination> GetCustomMapAction<TSource, TDestination>()
        {
            IMapData<TSource, TDestination> mapData = this.GetMapData<TSource, TDestination>(false);

            return mapData?.CustomMapAction;
        }

        private IMapData<TSource, TDestination> GetMapData<TSource, TDestination>(bool isMainMap)
        {
            IMapData<TSource, TDestination> mapData = null;

            Type sourceType = typeof(TSource);
            Type destinationType = typeof(TDestination);

            // When lastUsedMapData already has the requested pair's type, it is returned without
            // searching the list.
            if (lastUsedMapData is IMapData<TSource, TDestination> lastUsedMapData2)
            {
                // Try to get map from last used map data
                mapData = lastUsedMapData2;
            }
            else if (sourceType.IsGenericType)
            {
                // Try to get generic map
                Type sourceGenericType = sourceType.GetGenericArguments().FirstOrDefault();

                if (sourceGenericType != null)
                {
                    // For a requested List<Foo> to Bar, this picks the first entry that casts to
                    // IMapData<List<Foo>, Bar>, whose source's first generic argument is Foo and
                    // whose destination is exactly Bar. If no entry matches, mapData stays null.
                    mapData = mapDatas.FirstOrDefault(m => m is IMapData<TSource, TDestination> &&
                        m.SourceType.GetGenericArguments().FirstOrDefault() == sourceGenericType &&
                        m.DestinationType == destinationType) as IMapData<TSource, TDestination>;
                }
            }
            else
            {
                // Try to find new mapping
                mapData = mapDatas.FirstOrDefault(m => m.SourceType == sourceType && m.DestinationType == destinationType) as IMapData<TSource, TDestination>;
            }

            // Only main maps must exist. A missing entry or a missing base action fails the check
            // with ArgumentNullException, while other callers get null back.
            if (isMainMap)
            {
                // Check previously found map data
                Contract.Requires<ArgumentNullException>(mapData != null, $"MapperConfiguration->GetMapData - Could not find map for specified sourceType: {sourceType} and destinationType: {destinationType}.");
                Contract.Requires<ArgumentNullException>(mapData.BaseMapAction != null, $"MapperConfiguration->GetMap - MapAction for specified sourceType: {sourceType} and destinationType: {destinationType} is not defined.");
            }

            return mapData;
        }
    }
}
