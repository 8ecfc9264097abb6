/*
 * An observable collection whose changes are made under one lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dordenor.Sdk.Abstractions.Data
{
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object locker = new object();

        public ThreadSafeObservableCollection()
        {
        }

        public ThreadSafeObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        protected override void InsertItem(int index, T item)
        {
            lock (this.locker)
            {
                base.InsertItem(index, item);
            }
        }

        protected override void RemoveItem(int index)
        {
            lock (this.locker)
            {
                base.RemoveItem(index);
            }
        }

        protected override void SetItem(int index, T item)
        {
            lock (this.locker)
            {
                base.SetItem(index, item);
            }
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            lock (this.locker)
            {
                base.MoveItem(oldIndex, newIndex);
            }
        }

        protected override void ClearItems()
        {
            lock (this.locker)
            {
                base.ClearItems();
            }
        }
    }
}
