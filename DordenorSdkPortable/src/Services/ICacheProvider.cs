/*
 * Declares a typed cache whose entries expire. Each generic member pairs TModuleCacheObject, which
 * must derive from CacheObject and have a parameterless constructor, with a data-model type
 * TDataModel. Entries are written by StoreAsync or StoreAllAsync with an expiration TimeSpan, then
 * read back or removed by one key, by a set of keys, or all at once. ClearAsync and
 * ClearExpiredAsync act on the whole cache and take no type arguments.
 */
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Portable.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dordenor.Sdk.Portable.Services
{
    public interface ICacheProvider
    {
        Task<TDataModel> LoadAsync<TModuleCacheObject, TDataModel>(string key)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task<IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>()
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        /// <summary>
        /// Overloads that add a type string narrow TDataModel to BaseTileDataModel rather than
        /// BaseDataModel, so only tile models can be loaded, removed or stored by type.
        /// </summary>
        Task<IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(string type)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseTileDataModel;

        Task<IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<string> keys)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task<IEnumerable<TDataModel>> LoadAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<string> keys, string type)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseTileDataModel;

        
        /// <summary>
        /// Single-key removal returns a bool, while every RemoveAllAsync overload returns an int.
        /// </summary>
        Task<bool> RemoveAsync<TModuleCacheObject, TDataModel>(string key)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<string> keys)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<string> keys, string type)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseTileDataModel;

        Task<int> RemoveAllAsync<TModuleCacheObject, TDataModel>()
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;


        Task ClearAsync();
        Task ClearExpiredAsync();

        Task StoreAsync<TModuleCacheObject, TDataModel>(KeyValuePair<string, TDataModel> obj, System.TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task StoreAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<KeyValuePair<string, TDataModel>> objs, System.TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseDataModel;

        Task StoreAllAsync<TModuleCacheObject, TDataModel>(IEnumerable<KeyValuePair<string, TDataModel>> objs, string type, System.TimeSpan expirationTime)
            where TModuleCacheObject : CacheObject, new() where TDataModel : BaseTileDataModel;
    }
}
