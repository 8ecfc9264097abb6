/*
 * Provides list helpers: SyncChanges makes one list match another position by position, replacing
 * only items whose keys differ and then trimming or extending the tail, and AddRange appends a
 * sequence to any IList, using List<T>.AddRange when it can.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belberel.Sdk.Portable.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Will advoid recreation of list items, by synchronising changes in list1 to list2,
        /// add items and remove items.Needs a key selector, to determine if items should be
        /// synchronised.
        /// </summary>
        /// <example>
        ///             List list1 = new List
        ///             {
        ///                 1,
        ///                 2,
        ///                 3,
        ///                 4,
        ///                 5
        ///             };
        ////
        ///             List list2 = new List
        ///             {
        ///                 3,
        ///                 4,
        ///                 5,
        ///                 6,
        ///                 7,
        ///                 8,
        ///                 9
        ///             };
        ////
        /// </example>
        /// <typeparam name="TKey">Type of key for items</typeparam>
        /// <typeparam name="TValue">Type of items stored in lists</typeparam>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <param name="keySelector"></param>
        public static void SyncChanges<TKey, TValue>(this IList<TValue> list1, IList<TValue> list2, Func<TValue, TKey> keySelector) where TKey : System.IEquatable<TKey>
        {
            // Null arguments make the call a silent no-op.
            if (list1 == null || list2 == null || keySelector == null)
            {
                return;
            }

            // Zip pairs positions only up to the shorter list's length; for the example lists with
            // the identity as key, all five pairs (1,3) through (5,7) differ, so indices 0 to 4
            // are collected.
            List<int> keySelectorDiff = list1.Zip(list2, (i1, i2) => new { Item1 = i1, Item2 = i2 })
                                            .Select((zip, i) =>
                                            {
                                                if (!keySelector.Invoke(zip.Item1).Equals(keySelector.Invoke(zip.Item2)))
                                                {
                                                    return (int?)i;
                                                }
                                                else
                                                {
                                                    return null;
                                                }
                                            })
                                             .Where(i => i.HasValue)
                                             .Select(i => i.Value)
                                             .ToList();

            List<int> addIndexList = null;
            List<int> removeIndexList = null;

            // The tail ranges come from the counts alone, which the replacement step does not
            // change: list1 of 5 against list2 of 7 gives add indices 5 and 6 and nothing to
            // remove, and equal counts give two empty lists.
            if (list1.Count > list2.Count)
            {
                removeIndexList = Enumerable.Range(list2.Count, list1.Count - list2.Count).ToList();
                addIndexList = new List<int>();
            }
            else
            {
                addIndexList = Enumerable.Range(list1.Count, list2.Count - list1.Count).ToList();
                removeIndexList = new List<int>();
            }

            foreach (int index in keySelectorDiff)
            {
                // Matching is positional, so an item inserted near the front of list2 causes every
                // later position to be replaced.
                list1[index] = list2[index];
            }

            // Removing from the end first keeps the remaining indices valid; removing 3 and then 4
            // from a five-item list would ask for index 4 after the count had dropped to 4.
            removeIndexList.Reverse();
            foreach (int index in removeIndexList)
            {
                list1.RemoveAt(index);
            }

            foreach (int index in addIndexList)
            {
                // For the example this appends 8 and 9, leaving list1 as 3 through 9.
                list1.Add(list2[index]);
            }
        }

        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            if (list is null)
            {
                throw new System.ArgumentNullException(nameof(list));
            }

            if (items == null)
            {
                throw new System.ArgumentNullException(nameof(items));
            }

            // A List<T> gets its own AddRange; any other IList gets one Add call per item.
            if (list is List<T> asList)
            {
                asList.AddRange(items);
            }
            else
            {
                foreach (T item in items)
                {
                    list.Add(item);
                }
            }
        }
    }
}
