/*
 * Turns an Autofac IIndex, which resolves components by key, into a plain dictionary or list by
 * probing a known set of keys: every value of an enum type, the public static string fields of a
 * given type, or an explicit key list. Keys the index cannot resolve are skipped instead of
 * raising an error, and each probe resolves its component at call time.
 */
using Autofac.Features.Indexed;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Belberel.Sdk.Portable.Extensions
{
    public static class IndexExtensions
    {
        public static Dictionary<TEnum, TValue> ToDictionary<TEnum, TValue>(this IIndex<TEnum, TValue> index) where TEnum : Enum
        {
            Dictionary<TEnum, TValue> dict = new Dictionary<TEnum, TValue>();
            // Enum.GetValues yields every named member, so names sharing a value probe the same
            // key twice; assigning by indexer keeps one entry instead of throwing.
            foreach (TEnum mode in Enum.GetValues(typeof(TEnum)))
            {
                if (index.TryGetValue(mode, out TValue handler))
                {
                    dict[mode] = handler;
                }
            }

            return dict;
        }

        public static Dictionary<string, TValue> ToDictionary<TValue>(this IIndex<string, TValue> index, Type typeWithConstants)
        {
            return index.ToDictionary<TValue>(GetFieldValues<string>(typeWithConstants));
        }

        public static Dictionary<string, TValue> ToDictionary<TValue>(this IIndex<string, TValue> index, List<string> keys)
        {
            Dictionary<string, TValue> dict = new Dictionary<string, TValue>();
            foreach (string key in keys)
            {
                if (index.TryGetValue(key, out TValue handler))
                {
                    dict[key] = handler;
                }
            }

            return dict;
        }

        public static List<TValue> ToList<TEnum, TValue>(this IIndex<TEnum, TValue> index) where TEnum : Enum
        {
            List<TValue> items = new List<TValue>();
            foreach (TEnum mode in Enum.GetValues(typeof(TEnum)))
            {
                if (index.TryGetValue(mode, out TValue handler))
                {
                    items.Add(handler);
                }
            }

            return items;
        }

        /// <summary>
        /// Reads only public static fields whose declared type is exactly T, consts included;
        /// base-class statics are left out because FlattenHierarchy is not set.
        /// </summary>
        public static List<T> GetFieldValues<T>(Type type)
        {
            List<T> values = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                                      .Where(f => f.FieldType == typeof(T))
                                      .Select(f => (T)f.GetValue(null)).ToList();
            return values;
        }
    }
}
