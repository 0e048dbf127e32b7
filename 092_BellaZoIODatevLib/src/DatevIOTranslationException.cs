using System;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// A row of a DATEV file could not be translated.
    /// </summary>
    public class DatevIOTranslationException : DatevIOException
    {
        public DatevIOTranslationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
