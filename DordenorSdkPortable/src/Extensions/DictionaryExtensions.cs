/*
 * Dictionary helpers that merge one dictionary into another and get a concrete Dictionary from any
 * IDictionary.
 */
using Dordenor.Sdk.Portable.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Extending first dictionary with elements of second
        /// </summary>
        public static Dictionary<K, V> Extend<K, V>(this Dictionary<K, V> firstDict, Dictionary<K, V> secondDict)
        {
            Contract.Requires<ArgumentNullException>(secondDict != null, "SecondDict can't be null!");
            foreach (var el in secondDict)
            {
                // Indexer assignment overwrites, so on duplicate keys the second dictionary wins.
                // firstDict is changed in place and returned.
                firstDict[el.Key] = el.Value;
            }
            return firstDict;
        }

        public static Dictionary<TKey, TValue> AsDictionary<TKey, TValue>(this IDictionary<TKey, TValue> dict)
        {
            // An instance that already is a Dictionary is returned as is, so changes to the result
            // reach the caller's map; anything else is copied entry by entry.
            return dict as Dictionary<TKey, TValue> ?? dict.ToDictionary(d => d.Key, d => d.Value);
        }
    }
}
