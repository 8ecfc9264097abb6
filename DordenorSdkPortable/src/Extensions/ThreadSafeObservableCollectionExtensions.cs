/*
 * Removes every item matching a condition from a ThreadSafeObservableCollection.
 */
using Dordenor.Sdk.Abstractions.Data;
using System.Linq;

namespace Dordenor.Sdk.Portable.Extensions
{
    public static class ThreadSafeObservableCollectionExtensions
    {
        public static void RemoveAll<T>(
            this ThreadSafeObservableCollection<T> collection, System.Func<T, bool> condition)
        {
            // Matches are copied to a list first, so removing items does not change the sequence
            // being enumerated.
            foreach (var item in collection.Where(condition).ToList())
            {
                collection.Remove(item);
            }
        }
    }
}
