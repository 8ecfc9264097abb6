/*
 * Keeps cacheable pages in a list, each optionally tagged with a string key, behind one semaphore.
 * Storing marks a page IsCached. Removing or clearing unmarks it and publishes it on
 * WhenPageRemovedFromCache, which NavigationService uses to dispose pages no longer shown. Pages
 * are matched through the cached page's Equals, except in the key-based methods, which compare
 * keys. Every path releases the semaphore before returning or throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Dordenor.Sdk.XF.Extensions;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Pages;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services.Implementations
{
    public class PageCacheProvider : IPageCacheProvider, IDisposable
    {
        private bool disposed;
        private List<CachedPageItem> cache = new List<CachedPageItem>();
        private Subject<Page> whenPageRemovedFromCache = new Subject<Page>();

        public async Task<Page> LoadAsync(string pageKey, object parameter)
        {
            await semaphore.WaitAsync();

            var pageTemplate = new CachePageTemplate { PageKey = pageKey, PageParameter = parameter };
            // Equality is decided by the cached page's Equals against a template carrying the key
            // and parameter; whether the parameter matters depends on that page's implementation.
            var pageToReturn = cache.FirstOrDefault(p => p.Page.Equals(pageTemplate))?.Page;

            semaphore.Release();

            return pageToReturn as Page;
        }
        
        public IObservable<Page> WhenPageRemovedFromCache => whenPageRemovedFromCache;

        public Task<Page> LoadAsync(string pageKey)
        {
            return LoadAsync(pageKey, null);
        }

        public async Task<Page> LoadByKeyAsync(string cacheKey)
        {
            await semaphore.WaitAsync();

            var pageToReturn = cache.FirstOrDefault(p => p.Key == cacheKey)?.Page;

            semaphore.Release();

            return pageToReturn as Page;
        }

        public async Task StoreAsync(ICacheablePage page)
        {
            Contract.Requires<ArgumentNullException>(page != null, "Page cannot be null");

            await semaphore.WaitAsync();

            // Storing a page that is already cached is a no-op, so a page never gets two entries
            // through this method.
            if (cache.Any(p => p.Page.Equals(page)))
            {
                semaphore.Release();
                return;
            }

            page.IsCached = true;
            cache.Add(page.ToCacheItem());

            semaphore.Release();
        }

        public async Task StoreByKeyAsync(string cacheKey, ICacheablePage page)
        {
            Contract.Requires<ArgumentNullException>(page != null, "Page cannot be null");
            Contract.Requires<ArgumentException>(!string.IsNullOrWhiteSpace(cacheKey), "Cache key cannot be null or whitespace");

            await semaphore.WaitAsync();

            // Checks run in order: key held by this same page is a no-op; key held by another page
            // throws; page cached without a key gets this key; page cached under another key
            // throws; otherwise a new keyed entry is added.
            var pageItem = cache.FirstOrDefault(p => p.Key == cacheKey);

            if (pageItem != null && pageItem.Page.Equals(page))
            {
                semaphore.Release();
                return;
            }

            if (pageItem != null)
            {
                semaphore.Release();
                // The item was found by this very key, so the condition is false and the contract
                // check fails, after the semaphore has been released.
                Contract.Requires<ArgumentException>(pageItem.Key != cacheKey, $"Page with this cache key already exists");
            }

            pageItem = cache.FirstOrDefault(p => p.Page.Equals(page));

            if (pageItem != null && string.IsNullOrWhiteSpace(pageItem.Key))
            {
                pageItem.Key = cacheKey;
                semaphore.Release();
                return;
            }

            if (pageItem != null)
            {
                semaphore.Release();
                throw new ArgumentException($"This page is already cached with key: '{pageItem.Key}'");
            }

            page.IsCached = true;
            cache.Add(page.ToCacheItem(cacheKey));

            semaphore.Release();
        }

        public async Task RemoveAsync(ICacheablePage page)
        {
            await semaphore.WaitAsync();

            // Subscribers are notified while the semaphore is held, before the entries leave the
            // list, so a subscriber that calls back into this cache would wait on the semaphore.
            foreach (var pageItem in cache.Where(p => p.Page.Equals(page)))
            {
                pageItem.Page.IsCached = false;
                whenPageRemovedFromCache.OnNext(pageItem.Page as Page);
            }

            cache.RemoveAll(p => p.Page.Equals(page));

            semaphore.Release();
        }

        public async Task RemoveByKeyAsync(string cacheKey)
        {
            await semaphore.WaitAsync();

            foreach (var pageItem in cache.Where(p => p.Key == cacheKey))
            {
                pageItem.Page.IsCached = false;
                whenPageRemovedFromCache.OnNext(pageItem.Page as Page);
            }

            cache.RemoveAll(p => p.Key == cacheKey);

            semaphore.Release();
        }

        public async Task ClearPagesCacheAsync()
        {
            await semaphore.WaitAsync();

            foreach (var pageItem in cache)
            {
                pageItem.Page.IsCached = false;
                whenPageRemovedFromCache.OnNext(pageItem.Page as Page);
            }

            // Replaces the list rather than clearing it, after every page has been unmarked and
            // announced.
            cache = new List<CachedPageItem>();

            semaphore.Release();
        }

        public void Dispose()
        {
            // Blocks the calling thread until the asynchronous clear completes.
            DisposeAsync(true).GetAwaiter().GetResult();
            GC.SuppressFinalize(this);
        }

        protected virtual async Task DisposeAsync(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    await ClearPagesCacheAsync();
                    whenPageRemovedFromCache.Dispose();
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Static with a single permit, so every PageCacheProvider instance shares one lock and
        /// their operations run one at a time.
        /// </summary>
        private static SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        
        private class CachePageTemplate : ICacheablePage, IEquatable<ICacheablePage>
        {
            public bool IsCached { get; set; }
            public string PageKey { get; set; }
            public object PageParameter { get; set; }

            public bool Equals(ICacheablePage other)
            {
                // Compares PageKey only; PageParameter and IsCached play no part in this
                // template's equality.
                return other != null && PageKey == other.PageKey;
            }
        }
    }
}
