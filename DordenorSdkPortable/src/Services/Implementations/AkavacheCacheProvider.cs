/*
 * Stores and reads data models in an Akavache SQLite blob cache that lives in a database file
 * named "cache", whose path the injected SQLite service supplies. Every keyed call first builds a
 * composite key from the module type's name, the caller's key and an optional type string via
 * GetCacheKey, so entries from different modules and tile types do not collide. Stores stamp an
 * absolute expiry computed from the local clock, loads read entries back by the same composite
 * keys, and removes invalidate them. Dispose flushes pending writes before releasing the database.
 */
namespace Dordenor.Sdk.Portable.Services.Implementations
{
    using Akavache;
    using Akavache.Sqlite3;
    using Dordenor.Sdk.Portable.Data;
    using System;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;

    public class AkavacheCacheProvider : ICacheProvider, IDisposable
    {
        private const string DbFileName = "cache";
        /// <summary>
        /// Changing this format at runtime alters every composite key, so entries written under the
        /// old format are no longer found by the keyed methods.
        /// </summary>
        public static string CacheKeyFormat = "Module.{0}.Key.{1}.Type.{2}";
        /// <summary>
        /// Guards Dispose so the flush and release of the database run at most once.
        /// </summary>
        private bool isDisposed;
        private readonly SQLitePersistentBlobCache persistentCache;

        public AkavacheCacheProvider(ISqLiteService sqLiteService)
        {
            // The database file name is fixed, so every instance built with the same service works
            // on the same file.
            var path = sqLiteService.GetDbFilePath(DbFileName);
            this.persistentCache = new SQLitePersistentBlobCache(path);
        }

        /// <summary>
        /// Invalidates every entry in the database, across all modules and types, not only one
        /// module's entries.
        /// </summary>
        public async Task ClearAsync() =>
            await this.persistentCache.InvalidateAll();

        /// <summary>
        /// Akavache's Vacuum drops entries whose expiry has passed and compacts the database file.
        /// </summary>
        public async Task ClearExpiredAsync() =>
            await this.persistentCache.Vacuum();

        public async Task<System.Collections.Generic.IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>()
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // No composite key is built here, so this returns every stored object of TDataModel
            // whatever module or type it was saved under.
            var entities = await this.persistentCache.GetAllObjects<TDataModel>();
            return entities;
        }

        public async Task<System.Collections.Generic.IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<string> keys)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // Distinct stops a repeated key from being requested twice; the result dictionary is
            // keyed by composite key, so only its values are returned.
            var entities = await this.persistentCache.GetObjects<TDataModel>(
                keys.Distinct().Select(k => this.GetCacheKey<TModuleCacheObject>(k)));

            return entities.Select(c => c.Value);
        }

        /// <summary>
        /// Loads all TDataModel objects, then keeps only those whose Type equals the given string
        /// exactly, filtering in memory.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(string type)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseTileDataModel => 
                (await this.LoadAllAsync<TModuleCacheObject, TDataModel>()).Where(d => d.Type == type);

        public async Task<System.Collections.Generic.IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<string> keys, string type)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseTileDataModel
        {
            // The type string becomes part of each composite key, so it must match the type passed
            // when the entries were stored.
            var entities = await this.persistentCache.GetObjects<TDataModel>(
                keys.Distinct().Select(k => this.GetCacheKey<TModuleCacheObject>(k, type)));

            return entities.Select(c => c.Value);
        }

        public async Task<TDataModel> LoadAsync<TModuleCacheObject, TDataModel>(string key)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // Catch turns any failure, such as a missing or expired key, into a null result
            // instead of a faulted task.
            var entity = await this.persistentCache.GetObject<TDataModel>(
                this.GetCacheKey<TModuleCacheObject>(key)).Catch(Observable.Return<TDataModel>(null));

            return entity;
        }

        public async Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>()
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            await this.persistentCache.InvalidateAllObjects<TDataModel>();
            // The result is always 0; no count of removed entries is produced.
            return default;
        }

        public async Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<string> keys)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // The projection is lazy and is only evaluated when InvalidateObjects enumerates the
            // keys.
            keys = keys.Select(k => this.GetCacheKey<TModuleCacheObject>(k));

            await this.persistentCache.InvalidateObjects<TDataModel>(keys);
            return default;
        }

        public async Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<string> keys, string type)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseTileDataModel
        {
            // Keys must carry the same type string they were stored with, or the composite keys
            // will not match.
            keys = keys.Select(k => this.GetCacheKey<TModuleCacheObject>(k, type));

            await this.persistentCache.InvalidateObjects<TDataModel>(keys);
            return default;
        }

        public async Task<bool> RemoveAsync<TModuleCacheObject, TDataModel>(string key)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            await this.persistentCache.InvalidateObject<TDataModel>(
                this.GetCacheKey<TModuleCacheObject>(key));

            // Returns true whether or not an entry existed under the key.
            return true;
        }

        public async Task StoreAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, TDataModel>> objs,
            TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // A null or empty sequence returns without touching the database.
            if (objs?.Any() != true)
            {
                return;
            }

            System.Collections.Generic.KeyValuePair<string, TDataModel> selector(
                System.Collections.Generic.KeyValuePair<string, TDataModel> kvp) =>
                    new System.Collections.Generic.KeyValuePair<string, TDataModel>(
                        this.GetCacheKey<TModuleCacheObject>(kvp.Key),
                        kvp.Value);

            // Grouping by composite key keeps the last value for a duplicated key: storing ("a",
            // x) then ("a", y) writes only y under "a".
            var entity = objs.Select(selector).GroupBy(kvp => kvp.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            // Expiry is an absolute local time: an expirationTime of 10 minutes at 12:00 gives
            // 12:10.
            var expireson = DateTime.Now + expirationTime;
            await this.persistentCache.InsertAllObjects(entity, expireson);
        }

        public async Task StoreAllAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, TDataModel>> objs,
            string type, TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseTileDataModel
        {
            if (objs?.Any() != true)
            {
                return;
            }

            // Same projection as the untyped overload, except the type string is added to each
            // composite key.
            var selector = new System.Func<System.Collections.Generic.KeyValuePair<string, TDataModel>,
                    System.Collections.Generic.KeyValuePair<string, TDataModel>>(
                        kvp => new System.Collections.Generic.KeyValuePair<string, TDataModel>(
                           this.GetCacheKey<TModuleCacheObject>(kvp.Key, type),
                           kvp.Value));

            var entity = objs.Select(selector).GroupBy(kvp => kvp.Key).ToDictionary(
                g => g.Key, g => g.Last().Value);

            var expireson = DateTime.Now + expirationTime;

            await this.persistentCache.InsertAllObjects(entity, expireson);
        }

        public async Task StoreAsync<TModuleCacheObject, TDataModel>(
            System.Collections.Generic.KeyValuePair<string, TDataModel> obj,
            TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new()
            where TDataModel : Abstractions.DataModels.BaseDataModel
        {
            // A null, empty or whitespace key causes the call to return without storing anything.
            if (string.IsNullOrWhiteSpace(obj.Key))
            {
                return;
            }

            var key = this.GetCacheKey<TModuleCacheObject>(obj.Key);

            var expireson = DateTime.Now + expirationTime;
            await this.persistentCache.InsertObject(key, obj.Value, expireson);
        }

        private string GetCacheKey<TModuleCacheObject>(string key = "", string type = "")
            => string.Format(CacheKeyFormat, typeof(TModuleCacheObject).Name, key, type);

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Waiting on Flush makes sure queued writes reach the database before the
                // connection is disposed.
                this.persistentCache.Flush().Wait();
                this.persistentCache.Dispose();
            }

            this.isDisposed = true;
        }
    }
}
