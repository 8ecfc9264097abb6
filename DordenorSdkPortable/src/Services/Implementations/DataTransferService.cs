/*
 * Hands objects between parts of the app by key, and each read removes the entry.
 */
using Dordenor.Sdk.Abstractions.Services;
using System;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Services.Implementations
{
    public class DataTransferService : IDataTransferService
    {
        /// <summary>
        /// Overwrites any value already stored under the same key.
        /// </summary>
        public void SaveData(string key, object data) => dict.Value[key] = data;

        public object TryReadAndDeleteData(string key)
        {
            object res;

            // A missing key leaves res null, so callers get null rather than an exception.
            if (dict.Value.TryGetValue(key, out res)) 
                dict.Value.Remove(key);

            return res;

        }

        /// <summary>
        /// The dictionary is created on first use.
        /// </summary>
        readonly Lazy<Dictionary<string, object>> dict = new Lazy<Dictionary<string, object>>();
    }
}
