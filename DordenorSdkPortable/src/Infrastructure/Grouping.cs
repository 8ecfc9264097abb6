/*
 * An observable collection tagged with a key, built from a key and its items.
 */
using Dordenor.Sdk.Abstractions.Data;
using System.Collections.Generic;

namespace Dordenor.Sdk.Portable.Infrastructure
{
    public class Grouping<K, T> : ThreadSafeObservableCollection<T>
    {
        private K key;
        public K Key
        {
            get
            {
                return key;
            }
            private set
            {
                // Key raises PropertyChanged only when the value actually changes. Its private
                // setter means it is set only in the constructor.
                if (object.Equals(key, value))
                {
                    return;
                }
                key = value;
                OnPropertyChanged(nameof(Key));
            }
        }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Items are appended in the order the sequence yields them; a null sequence throws
            // here.
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }
    }
}
