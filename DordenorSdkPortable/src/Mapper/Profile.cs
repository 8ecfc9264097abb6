/*
 * Base class for mapping profiles that register property-copying maps between a source type and a
 * destination type. CreateMap builds a reflection-based copy action and passes it, together with
 * an optional custom action, to the mapper configuration. Nested objects are mapped by calling
 * back into the mapper service. A source of type List<> gets a no-op copy action, and a map from
 * List<> to List<> is refused.
 */
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Extensions;
using Dordenor.Sdk.Portable.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dordenor.Sdk.Portable.Mapper
{
    /// <summary>
    /// Presents base logic for TSource to TDestination map.
    /// Override this class for organize the source to destination mapping
    /// </summary>
    public abstract class Profile
    {
        protected readonly IMapper mapperService;

        protected readonly IMapperConfiguration mapperConfiguration;

        public Profile(IMapper mapperService, IMapperConfiguration mapperConfiguration)
        {
            this.mapperService = mapperService;
            this.mapperConfiguration = mapperConfiguration;
        }

        protected void CreateMap<TSource, TDestination>()
        {
            this.CreateMap<TSource, TDestination>(null);
        }

        protected void CreateMap<TSource, TDestination>(Action<TSource, TDestination> customAction)
        {
            Type sourceType = typeof(TSource);
            Type destinationType = typeof(TDestination);
            var isSourceIList = sourceType.IsGenericType && sourceType.GetGenericTypeDefinition() == typeof(List<>);
            var isDestinationIList = destinationType.IsGenericType && destinationType.GetGenericTypeDefinition() == typeof(List<>);
            if (isSourceIList && isDestinationIList) {
                // The check is for List<> exactly, so arrays and other collection types take the
                // normal property-copy path.
                throw new ArgumentOutOfRangeException("Profile:CreateMap: You can not add map for source and destination of type IList.");
            }
            Action<TSource, TDestination> commonMapAction = null;
            if (!isSourceIList) {
                commonMapAction = (source, destination) => {
                    if (source == null || destination == null) {
                        return;
                    }
                    // Uses the runtime types of the instances, not TSource and TDestination, and
                    // includes non-public properties. A null source or destination leaves the
                    // destination untouched.
                    var sourceProperties = GetAllProperties(source.GetType());
                    var destinationProperties = GetAllProperties(destination.GetType());
                    foreach (var sourceProperty in sourceProperties) {
                        PropertyInfo destinationProperty = null;
                        try {
                            var propertyValue = sourceProperty.GetValue(source, null);
                            // Destination properties are matched by exact, case-sensitive name.
                            // The first match wins, and source properties with no match are
                            // skipped.
                            destinationProperty = destinationProperties.FirstOrDefault(d => d.Name == sourceProperty.Name);
                            if (destinationProperty == null) {
                                continue;
                            }
                            // When the types are the same, the value, including null, is assigned
                            // as is, so reference values end up shared by both objects.
                            if (sourceProperty.PropertyType == destinationProperty.PropertyType) {
                                destinationProperty.SetValue(destination, propertyValue, null);
                            } else if (sourceProperty.PropertyType.IsNumeric() && destinationProperty.PropertyType.IsNumeric()) {
                                // For differing numeric types, a null value (for example from an
                                // int? source) is skipped, so the destination keeps its current
                                // value.
                                if (propertyValue == null) {
                                    continue;
                                }
                                destinationProperty.SetValue(destination, propertyValue, null);
                            } else {
                                // Other differing types are deep-mapped, unless the destination is
                                // a primitive or a string, which cannot be filled that way.
                                if (destinationProperty.PropertyType.IsPrimitive || destinationProperty.PropertyType.Equals(typeof(string))) {
                                    continue;
                                }
                                dynamic v = propertyValue;
                                // A fresh destination instance is created with the parameterless
                                // constructor and assigned even when the source value is an empty
                                // list, which is then left empty. For example, a CustomerDto value
                                // for a CustomerVm property gets a new CustomerVm, and Map(dto,
                                // vm, false) then fills it.
                                dynamic d = Activator.CreateInstance(destinationProperty.PropertyType);
                                destinationProperty.SetValue(destination, d, null);
                                if (v is IList list && list.Count == 0) {
                                    continue;
                                }
                                mapperService.Map(v, d, false);
                            }
                        } catch (Exception e) {
                            // Failures are only written to the console and the loop continues with
                            // the next property, so one failing property leaves the others mapped.
                            System.Console.WriteLine(
                                $"Profile:CreateMap Source: {sourceType?.Name}, Destination: {destinationType?.Name}, SourceProperty: {sourceProperty?.PropertyType.Name}, DestinationProperty: {destinationProperty?.PropertyType}, Exception: " + e.Message
                            );
                        }
                    }
                };
            } else {
                // A List<> source gets an empty copy action, so nothing is copied by reflection
                // for it.
                commonMapAction = (src, dest) => { };
            }
            mapperConfiguration.AddMap(commonMapAction, customAction);
        }

        protected static IEnumerable<PropertyInfo> GetAllProperties(Type type)
        {
            // A null type yields no properties.
            if (type == null)
                return Enumerable.Empty<PropertyInfo>();

            return type.GetRuntimeProperties();
        }
    }
}
