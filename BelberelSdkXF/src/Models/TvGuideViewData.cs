/*
 * Holds the TV guide data for one date: a dictionary from a key of type T to a collection of guide
 * tiles, read and written through an indexer. Only Date raises change notifications. Reset and the
 * indexer change the dictionary silently.
 */
namespace Belberel.Sdk.XF.Models
{
    using System;
    using System.Collections.Generic;
    using Dordenor.Sdk.Abstractions.Data;
    using Dordenor.Sdk.Abstractions.Models;
    using Abstractions.Models;

    public class TvGuideViewData<T> : BaseModel
    {
        private DateTime date;

        /// <summary>
        /// Maps each key to its collection of tiles; it is replaced wholesale by Reset.
        /// </summary>
        private Dictionary<T, ThreadSafeObservableCollection<ITvGuideTileModel>> assetsDict;

        public DateTime Date
        {
            get => this.date;
            set
            {
                // DateTime equality compares ticks, so the same instant assigned again raises
                // nothing.
                if (EqualityComparer<DateTime>.Default.Equals(this.date, value))
                {
                    return;
                }

                this.date = value;
                this.OnPropertyChanged(PropertyChangeArgs.Date);
            }
        }

        public TvGuideViewData()
        {
            this.assetsDict = new Dictionary<T, ThreadSafeObservableCollection<ITvGuideTileModel>>();
        }

        public void Reset()
        {
            // Replaces the dictionary instead of clearing it, so collections handed out earlier
            // keep their contents; no change notification is raised.
            this.assetsDict = new Dictionary<T, ThreadSafeObservableCollection<ITvGuideTileModel>>();
        }

        public ThreadSafeObservableCollection<ITvGuideTileModel> this[T key]
        {
            get
            {
                // A missing key leaves result at its default, so the getter returns null.
                this.assetsDict.TryGetValue(key, out var result);
                return result;
            }
            set
            {
                // A null key is ignored silently; for a value-type T this check is always false.
                if (key == null)
                {
                    return;
                }

                // Adds or replaces the entry, so a duplicate key overwrites the earlier
                // collection.
                this.assetsDict[key] = value;
            }
        }
    }
}
