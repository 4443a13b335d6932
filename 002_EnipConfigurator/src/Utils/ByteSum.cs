using System;

namespace SolvoZa
{
    public static class ByteSum
    {
        /// <summary>
        /// Подсчитывает контрольную сумму байт из массива.
        /// </summary>
        /// <param name="data">Массив байт.</param>
        /// <param name="startIndex">Начальный индекс для подсчета.</param>
        /// <param name="length">Количество байт для подсчета.</param>
        /// <returns>Возвращает контрольную сумму байт.</returns>
        public static byte CalcSum(byte[] data, int startIndex, int length)
        {
            // The result is the sum modulo 256. Only the low byte is returned, so wrapping of the
            // accumulator does not change it; a length of 0 gives 0.
            UInt16 sum = 0;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                sum += data[i];
            }
            return (byte)sum;
        }
    }
}
