namespace SolvoZa
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;

    /// <summary>
    /// Список последовательных портов компьютера
    /// </summary>
    public static class EsSerialPort
    {
        /// <summary>
        /// Возвращает имена последовательных портов без повторов, по порядку номеров
        /// </summary>
        public static string[] GetPortNames()
        {
            List<string> names = new List<string>();
            foreach (string name in SerialPort.GetPortNames())
                if (!names.Contains(name))
                    names.Add(name);

            names.Sort(ComparePortNames);
            return names.ToArray();
        }

        /// <summary>
        /// Сравнивает имена портов: сначала по имени без номера на конце, затем по номеру (COM2 перед COM10)
        /// </summary>
        public static int ComparePortNames(string x, string y)
        {
            string xName = x.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            string yName = y.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');

            int result = String.Compare(xName, yName, StringComparison.OrdinalIgnoreCase);
            if (result == 0)
                result = x.Length.CompareTo(y.Length); // при одинаковом имени номер короче - меньше
            if (result == 0)
                result = String.CompareOrdinal(x, y);

            return result;
        }
    }
}
