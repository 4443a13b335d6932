namespace SolvoZa
{
    using System;

    /// <summary>
    /// Перевод меток времени прибора (секунды с 01.01.1970, без поправки на часовой пояс) в DateTime и обратно
    /// </summary>
    public static class UnixTime
    {
        /// <summary>
        /// Kind is Unspecified; no time zone conversion happens in either direction.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public static DateTime FromUnix(uint seconds)
        {
            return Epoch.AddSeconds(seconds);
        }

        public static DateTime FromUnix(uint seconds, ushort milliseconds)
        {
            // Milliseconds above 999 carry into the seconds.
            return Epoch.AddSeconds(seconds).AddMilliseconds(milliseconds);
        }

        public static uint ToUnix(DateTime dateTime)
        {
            // Fractions of a second are truncated.
            return (uint)(dateTime - Epoch).TotalSeconds;
        }
    }
}
