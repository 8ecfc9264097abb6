/*
 * Declares a page cache addressed either by page key, optionally with a parameter, or by an
 * explicit cache key. Only ICacheablePage instances can be stored, and pages dropped from the
 * cache are published through an observable.
 */
using System;
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Pages;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface IPageCacheProvider
    {
        IObservable<Page> WhenPageRemovedFromCache { get; }

        Task<Page> LoadAsync(string pageKey, object parameter);

        Task<Page> LoadAsync(string pageKey);

        Task<Page> LoadByKeyAsync(string cacheKey);

        Task StoreAsync(ICacheablePage page);

        Task StoreByKeyAsync(string cacheKey, ICacheablePage page);

        Task RemoveAsync(ICacheablePage page);

        Task RemoveByKeyAsync(string cacheKey);

        Task ClearPagesCacheAsync();
    }
}
