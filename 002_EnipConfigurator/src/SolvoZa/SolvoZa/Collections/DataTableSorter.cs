/*
 * Compares integers by their difference, with a sign that can reverse the order.
 */
using System;
using System.Collections.Generic;
using SolvoZa.Fields;

namespace SolvoZa
{
    public class IntComparer : IComparer<Int32>
    {
        Int32 sign;
        public IntComparer(Boolean reverse)
        {
            sign = reverse ? -1 : 1;
        }

        public Int32 Compare(Int32 x, Int32 y)
        {
            // Compare(3, 5) gives 2 when not reversed, putting 5 before 3.
            return sign * (y - x);
        }
    }
}
