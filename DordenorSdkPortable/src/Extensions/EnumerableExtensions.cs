using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Portable.Infrastructure;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Executed deffered map of a collection.
        /// </summary>
        /// <typeparam name="TDestination">The destination type of map.</typeparam>
        /// <param name="source">The source <see cref="IEnumerable"/> collection.</param>
        /// <param name="mapperService">The <see cref="IMapper"/> service for make <see cref="TSource"/> to 
        /// <see cref="TDestination"/> step.</param>
        /// <returns><see cref="List"/> object instance of <see cref="TDestination"/>.</returns>
        public static List<TDestination> ProjectTo<TDestination>(this IList source, IMapper mapperService)
            where TDestination : class
        {
            return mapperService.Map(source.GetType(), typeof(List<TDestination>), source, true) as List<TDestination>;
        }

        public static int IndexOf(this IEnumerable self, object obj)
        {
            int index = -1;
            var en = self.GetEnumerator();
            var i = 0;

            while (en.MoveNext())
            {
                if (Equals(en.Current, obj))
                {
                    index = i;
                    break;
                }
                i++;
            }

            return index;
        }

        public static int IndexOf<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            int index = -1;
            var i = 0;
            foreach (var element in source)
            {
                if (predicate(element))
                {
                    index = i;
                    break;
                }
                i++;
            }

            return index;
        }


        /// <summary>
        /// Returns distict elements from a sequence by using the default equality comparer to compare values.
        /// </summary>
        /// <typeparam name="TSource">The type of the elements of source.</typeparam>
        /// <typeparam name="TKey">The type of the key returned by keySelector.</typeparam>
        /// <param name="source">The sequence to remove duplicate elements from.</param>
        /// <param name="predicate">A function to extract the key for each element.</param>
        public static IEnumerable<TSource> Distinct<TKey, TSource>(this IEnumerable<TSource> source, Func<TSource, TKey> predicate)
        {
            return source.GroupBy(predicate).Select(g => g.FirstOrDefault());
        }
    }
}
