using System;

namespace Ied.ExtraSettings
{
    /// <summary>
    ///     The exception that is thrown when a *.prm settings file has invalid format.
    /// </summary>
    public class InvalidExtraSettingsFileFormatException : Exception
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidExtraSettingsFileFormatException" /> class.
        /// </summary>
        public InvalidExtraSettingsFileFormatException()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidExtraSettingsFileFormatException" /> class with
        ///     a specified error <paramref name="message" />.
        /// </summary>
        /// <param name="message">
        ///     The message that describes the error.
        /// </param>
        public InvalidExtraSettingsFileFormatException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="InvalidExtraSettingsFileFormatException" /> class with
        ///     a specified error <paramref name="message" /> and a reference to the inner exception that is the cause
        ///     of this exception.
        /// </summary>
        /// <param name="message">
        ///     The message that describes the error.
        /// </param>
        /// <param name="innerException">
        ///     The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no
        ///     inner exception is specified.
        /// </param>
        public InvalidExtraSettingsFileFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
