/*
 * Keeps keyed values in a concurrent dictionary with an optional per-entry lifetime, a lock flag
 * that hides an entry from reads, and a timer that periodically sweeps out expired entries. Writes
 * go through the indexer setter, which wraps each value in a CacheItem whose expiry restarts on
 * every write; the indexer, TryGetValue and the enumeration members filter by lock state or expiry
 * on the way out. The parameterless constructor sets no lifetime and starts no timer, so such
 * entries stay until removed. Dispose stops the sweep by disposing its subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Linq;

namespace Belberel.Sdk.Portable.Infrastructure
{
    public class LocalCache<TKey, TValue> : ILocalCache<TKey, TValue>
    {
        public LocalCache()
        {
        }

        /// <summary>
        /// Sweeps every five minutes when only a lifetime is given.
        /// </summary>
        public LocalCache(TimeSpan expirationTime) : this(expirationTime, TimeSpan.FromMinutes(5))
        {
        }

        public LocalCache(TimeSpan expirationTime, TimeSpan refreshInterval)
        {
            this.expirationTime = expirationTime;

            // Observable.Interval fires on a background scheduler, so ClearExpiredCache can run
            // alongside callers; the ConcurrentDictionary backing lets its enumeration and
            // removals proceed during other access.
            this.refreshObservable = Observable.Interval(refreshInterval);

            this.subscriptions = new List<IDisposable>
            {
                this.refreshObservable
                    .Subscribe(_ => this.ClearExpiredCache())
            };
        }

        #region public CacheState

        /// <summary>
        /// Only existing keys are affected, so locking a missing key does nothing; a later write to
        /// a locked key updates its value but keeps it locked.
        /// </summary>
        public void LockKey(TKey key)
        {
            if (this.cacheDict.TryGetValue(key, out CacheItem item))
            {
                item.CacheState = CacheState.Locked;
            }
        }

        /// <summary>
        /// Macht den geschützen Status dieses Eintrags wieder rückgängig
        /// </summary>
        /// <param name="key"></param>
        public void UnlockKey(TKey key)
        {
            if (this.cacheDict.TryGetValue(key, out CacheItem item))
            {
                item.CacheState = CacheState.Unlocked;
            }
        }

        /// <summary>
        /// Entfernt allen geschützen Status bei allen Elementen
        /// </summary>
        public void UnlockAll()
        {
            foreach (var pair in this.cacheDict)
            {
                pair.Value.CacheState = CacheState.Unlocked;
            }
        }

        /// <summary>
        /// Löscht den gesamten Cache
        /// </summary>
        public void Clear()
        {
            this.cacheDict.Clear();
        }

        enum CacheState
        {
            Unlocked,
            Locked
        }

        #endregion


        #region IReadOnlyDictionary implementation

        /// <summary>
        /// Includes locked entries; the current time is taken once per property read, and the
        /// filter runs lazily as the result is enumerated.
        /// </summary>
        IEnumerable<KeyValuePair<TKey, CacheItem>> NonExpiredItems
        {
            get
            {
                var now = DateTimeOffset.Now;
                return this.cacheDict.Where(i => i.Value.ExpirationDate > now);
            }
        }

        public IEnumerable<TKey> Keys => this.NonExpiredItems.Select(i => i.Key);

        public IEnumerable<TValue> Values => this.NonExpiredItems.Select(i => i.Value.CachedValue);

        /// <summary>
        /// Walks the whole dictionary on each call, and locked entries are counted.
        /// </summary>
        public int Count => this.NonExpiredItems.Count();

        /// <summary>
        /// Never assigned, so it stays false.
        /// </summary>
        public bool IsReadOnly { get; }

        /// <summary>
        /// Ignores expiry: an expired entry that has not yet been swept or read still counts as
        /// contained unless it is locked.
        /// </summary>
        public bool ContainsKey(TKey key) => this.cacheDict.ContainsKey(key) && this.cacheDict[key].CacheState != CacheState.Locked;

        /// <summary>
        /// The indexer read runs first, and for an expired unlocked entry it removes the entry, so
        /// ContainsKey then returns false; swapping the two steps would report true for it. Locked
        /// entries give default and false.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            value = this[key];

            return this.ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => this.NonExpiredItems.Select(i => new KeyValuePair<TKey, TValue>(i.Key, i.Value.CachedValue)).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
        #endregion

        /// <summary>
        /// Removes entries whose expiry has passed regardless of lock state; entries created
        /// without a lifetime keep DateTimeOffset.MaxValue and are never removed here.
        /// </summary>
        void ClearExpiredCache()
        {
            var now = DateTimeOffset.Now;
            foreach (var key in this.cacheDict.Where(i => i.Value.ExpirationDate < now).Select(i => i.Key))
            {
                this.cacheDict.Remove(key);
            }
        }

        /// <summary>
        /// Keeps its own copy of the lifetime so that each write through CachedValue pushes
        /// ExpirationDate forward; without a lifetime ExpirationDate stays at
        /// DateTimeOffset.MaxValue.
        /// </summary>
        class CacheItem
        {
            TValue cachedValue;
            readonly TimeSpan? expirationTime = null;

            public DateTimeOffset ExpirationDate { get; private set; } = DateTimeOffset.MaxValue;

            public CacheItem(TValue value, TimeSpan? expirationTime)
            {
                this.CachedValue = value;

                if (expirationTime.HasValue)
                {
                    this.expirationTime = expirationTime;
                    this.ExpirationDate = DateTimeOffset.Now.Add(expirationTime.Value);
                }
            }

            public TValue CachedValue
            {
                get
                {
                    return this.cachedValue;
                }
                set
                {
                    this.cachedValue = value;

                    // Expiry slides on writes only: with a 10-minute lifetime, an entry rewritten
                    // 8 minutes after creation expires 18 minutes after creation, and reads never
                    // extend it.
                    if (this.expirationTime.HasValue)
                    {
                        this.ExpirationDate = DateTimeOffset.Now.Add(this.expirationTime.Value);
                    }
                }
            }

            public CacheState CacheState { get; set; } = CacheState.Unlocked;
        }

        // The user accessible part of the Dictionary.
        public TValue this[TKey key]
        {
            get
            {
                var value = default(TValue);

                if (this.cacheDict.TryGetValue(key, out CacheItem item))
                {
                    if (item.CacheState == CacheState.Unlocked && (!this.expirationTime.HasValue || item.ExpirationDate > DateTimeOffset.Now))
                    {
                        value = item.CachedValue;
                    }
                    else if (item.CacheState == CacheState.Unlocked)
                    {
                        this.cacheDict.Remove(key);
                    }
                }
                return value;
            }
            set
            {
                // A null key is ignored without error.
                if (key == null)
                {
                    return;
                }

                // Assigning null deletes the entry, so null is never stored and later reads give
                // default.
                if (value == null)
                {
                    this.cacheDict.Remove(key);
                    return;
                }

                // Reusing the existing item keeps its lock state and restarts its expiry through
                // the CachedValue setter.
                if (this.cacheDict.TryGetValue(key, out CacheItem item))
                {
                    item.CachedValue = value;
                }
                else
                {
                    this.cacheDict[key] = new CacheItem(value, this.expirationTime);
                }
            }
        }


        #region data
        /// <summary>
        /// Expire does not mean delete, it means out of date.
        /// </summary>
        readonly TimeSpan? expirationTime = null;

        /// <summary>
        /// Declared as IDictionary, so Remove calls here go through ConcurrentDictionary's
        /// IDictionary implementation.
        /// </summary>
        readonly IDictionary<TKey, CacheItem> cacheDict = new ConcurrentDictionary<TKey, CacheItem>();
        readonly IObservable<long> refreshObservable;


        #endregion


        #region IDisposable Support
        private readonly IEnumerable<IDisposable> subscriptions;

        private bool disposed = false; // To detect redundant calls

        public void Dispose()
        {
            // Dispose of managed resources.
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SuppressFinalize to
            // take this object off the finalization queue 
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.Clean();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Subscriptions are null when the parameterless constructor was used, which the guard
        /// covers.
        /// </summary>
        protected virtual void Clean()
        {
            if (this.subscriptions == null || !this.subscriptions.Any())
            {
                return;
            }

            foreach (var subscription in this.subscriptions)
            {
                subscription.Dispose();
            }
        }
        #endregion
    }
}
