/*
 * Plain data holder for one cache entry: an id, key, string value, model name and expiry time.
 */
using System;
using Newtonsoft.Json;

namespace Dordenor.Sdk.Portable.Data
{
    public class CacheObject
    {
        public int Id { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string DataModelName { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
