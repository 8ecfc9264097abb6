/*
 * Keeps at most size of the most recently added items in a concurrent queue. Once full, each Add
 * drops the oldest item, so with the default of 100 the 101st item evicts the first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dordenor.Sdk.Portable.Sentry.Utilities
{
    public class CircularBuffer<T>
    {
        private readonly int size;
        private ConcurrentQueue<T> queue;

        public CircularBuffer(int size = 100)
        {
            this.size = size;
            this.queue = new ConcurrentQueue<T>();
        }

        public List<T> ToList()
        {
            var queueList = this.queue.ToList();
            // The count check and the enqueue in Add are separate steps, so concurrent adds can
            // leave extra items. Trimming here still returns only the newest size items.
            return queueList.Skip(Math.Max(0, queueList.Count - this.size)).ToList();
        }

        public void Clear()
        {
            this.queue = new ConcurrentQueue<T>();
        }

        public void Add(T item)
        {
            if (this.queue.Count >= this.size)
            {
                this.queue.TryDequeue(out T _);
            }

            this.queue.Enqueue(item);
        }

        public bool IsEmpty() => this.queue.IsEmpty;
    }
}
