/*
 * Event argument carrying one read-only string, with a shared Empty instance holding an empty
 * string.
 */
using System;

namespace EnipConfigurator
{
    public class StringEventArgs : EventArgs
    {
        public string Value { get; private set; }

        public StringEventArgs(string value)
        {
            Value = value;
        }

        public new static readonly StringEventArgs Empty = new StringEventArgs(string.Empty);
    }
}
