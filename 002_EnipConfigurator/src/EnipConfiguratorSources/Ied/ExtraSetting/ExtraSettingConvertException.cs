/*
 * Exception type with only the default and message constructors, each forwarding to Exception.
 */
using System;

namespace Ied.ExtraSettings
{
    public class ExtraSettingConvertException : Exception
    {
        public ExtraSettingConvertException()
            : base()
        { }

        public ExtraSettingConvertException(string message)
            : base(message)
        { }
    }
}
