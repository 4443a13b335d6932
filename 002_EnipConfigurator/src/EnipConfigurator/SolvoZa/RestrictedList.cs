/*
 * Keeps a list that never grows past the capacity given at construction. Add, Insert and AddRange
 * refuse items once Count reaches Capacity, so List never reallocates and Capacity stays the
 * bound. Removing items frees room again.
 */
namespace SolvoZa
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class RestrictedList<T> : IList<T>
    {
        private List<T> items;

        public int Capacity
        {
            get
            {
                return items.Capacity;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With capacity 0, every addition is refused.
        /// </summary>
        public RestrictedList(int capacity)
        {
            items = new List<T>(capacity);
        }

        public T this[int index]
        {
            get
            {
                return items[index];
            }

            // Replacing an existing item is allowed even when the list is full.
            set
            {
                items[index] = value;
            }
        }

        public int IndexOf(T item)
        {
            return items.IndexOf(item);
        }

        /// <summary>
        /// When full, the item is dropped without an error or return value.
        /// </summary>
        public void Insert(int index, T item)
        {
            if (items.Count == items.Capacity)
            {
                return;
            }

            items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        /// <summary>
        /// Returns false instead of throwing when full; the ICollection Add hides that result.
        /// </summary>
        public bool Add(T item)
        {
            if (items.Count == items.Capacity)
            {
                return false;
            }

            items.Add(item);
            return true;
        }

        void ICollection<T>.Add(T item)
        {
            Add(item);
        }

        /// <summary>
        /// Stops at the first refused item, so later items are skipped.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                if (!Add(item))
                {
                    return;
                }
            }
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            items.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
