/*
 * Widens the read-only dictionary contract with a settable indexer, Clear, and calls to lock one
 * key, unlock one key or unlock all.
 */
using System.Collections.Generic;

namespace Belberel.Sdk.Portable.Infrastructure
{
    public interface ILocalCache<TKey, TValue> :
                        IReadOnlyDictionary<TKey, TValue>
    {
        void LockKey(TKey key);
        void UnlockAll();
        void UnlockKey(TKey key);

        new void Clear();

        new TValue this[TKey key] { get; set; }
    }
}
