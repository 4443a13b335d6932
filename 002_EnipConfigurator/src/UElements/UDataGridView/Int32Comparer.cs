using System;
using System.Collections.Generic;

namespace SolvoZa {
    /// <summary>
    /// Сравнение двух чисел.
    /// </summary>
    public class Int32Comparer : IComparer<Int32> {
        private int sign;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="reverse">задом наперёд</param>
        public Int32Comparer(bool reverse) {
            this.sign = reverse ? -1 : 1;
        }

        /// <summary>
        /// Сравнить два объекта класса Int32.
        /// </summary>
        /// <returns>результат сравнения</returns>
        public int Compare(int x, int y) {
            // With reverse false, larger values sort first: Compare(2, 5) returns 3, so 2 goes
            // after 5.
            return this.sign * (y - x);
        }
    }
}
