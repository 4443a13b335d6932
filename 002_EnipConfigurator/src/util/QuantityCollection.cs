/*
 * Wraps a list of Quantity objects, held in the protected items field that derived classes
 * provide. Count, the indexer and both enumerators read that list directly. The two bulk methods
 * change values in place, and only for float quantities with a non-null Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ied
{
    public abstract class QuantityCollection : IEnumerable<Quantity>
    {
        protected IList<Quantity> items;

        public int Count
        {
            get { return items.Count; }
        }

        public Quantity this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        /// <summary>
        /// Scales each float value; for example, 12.5 with multiplier 0.1 becomes 1.25.
        /// </summary>
        public void NormalizeValues(float multiplier)
        {
            foreach (var q in items)
            {
                if (q.ValueType == typeof(float))
                {
                    if (q.Value != null)
                        q.Value = (float)q.Value * multiplier;
                }
            }
        }

        /// <summary>
        /// Math.Round works on the value widened to double, so 3.14159 with 2 decimals becomes
        /// 3.14. It throws for decimals outside 0 to 15.
        /// </summary>
        public void RoundValues(int decimals)
        {
            foreach (var q in items)
            {
                if (q.ValueType == typeof(float))
                {
                    if (q.Value != null)
                        q.Value = (float)System.Math.Round((float)q.Value, decimals);
                }
            }
        }

        #region IEnumerable Members

        IEnumerator<Quantity> IEnumerable<Quantity>.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion
    }
}
