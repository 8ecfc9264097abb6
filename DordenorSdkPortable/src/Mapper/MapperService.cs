/*
 * Copies data from one model object to another using the actions registered in the mapper
 * configuration, and maps lists item by item. The overloads that return a destination first create
 * it with a parameterless constructor. Every path ends in the object-typed Map that takes a given
 * destination.
 */
using System;
using System.Collections;
using Dordenor.Sdk.Abstractions.Mapper;

namespace Dordenor.Sdk.Portable.Mapper
{
    public class MapperService : IMapper
    {
        private readonly IMapperConfiguration mapperConfiguration;

        public MapperService(IMapperConfiguration mapperConfiguration)
        {
            this.mapperConfiguration = mapperConfiguration;
        }

        public object Map(Type sourceType, Type destinationType, object source, bool isMainMap = true)
        {
            object destination = Activator.CreateInstance(destinationType);

            Map(sourceType, destinationType, source, destination, isMainMap);

            return destination;
        }

        public void Map(Type sourceType, Type destinationType, object source, object destination, bool isMainMap = true)
        {
            // Dynamic values make the generic GetMapAction bind at runtime to the actual types of
            // source and destination, not to the sourceType and destinationType arguments.
            dynamic sourceCopy = source;
            dynamic destinationCopy = destination;

            IList sourceList = sourceCopy as IList;
            IList destinationList = destinationCopy as IList;

            if (sourceList != null && destinationList != null)
            {
                // The item type comes from the destination's first generic argument, so the
                // destination must be a generic list such as List<T>.
                Type itemDestinationType = destinationList.GetType().GetGenericArguments()[0];

                // Items are appended to whatever the destination already holds. For a source of
                // {a1, null, a2}, two new items are added and the null is skipped. With isMainMap
                // false, an item with no registered map is still added, freshly constructed.
                foreach (object sourceItem in sourceList)
                {
                    if (sourceItem == null)
                        continue;

                    dynamic itemSource = sourceItem;
                    dynamic itemDestination = Activator.CreateInstance(itemDestinationType);

                    dynamic mapAction = mapperConfiguration.GetMapAction(itemSource, itemDestination, false);
                    if (mapAction != null)
                    {
                        mapAction(itemSource, itemDestination);
                    }

                    destinationList.Add(itemDestination);
                }
            }
            else if (sourceList == null && destinationList == null
                    || sourceList != null && destinationList == null)
            {
                // Also reached when a list is mapped onto a single object; in that case the map is
                // looked up for the list type itself.
                dynamic mapAction = mapperConfiguration.GetMapAction(sourceCopy, destinationCopy, isMainMap);

                if (mapAction != null)
                {
                    mapAction(sourceCopy, destinationCopy);
                }
            }
            else
            {
                // Only a non-list source with a list destination reaches here.
                throw new ArgumentOutOfRangeException($"MapperService->Map - Both source and destination should be IList or they shouldn't be list at all. Source: {source.GetType()}, destination: {destination.GetType()}.");
            }
        }

        public void Map<TSource, TDestination>(TSource source, TDestination destination, bool isMainMap = true)
        {
            Map(typeof(TSource), typeof(TDestination), source, destination, isMainMap);
        }

        public TDestination Map<TSource, TDestination>(TSource source, bool isMainMap = true)
        {
            TDestination destination = Activator.CreateInstance<TDestination>();

            Map(source, destination, isMainMap);

            return destination;
        }
    }
}
