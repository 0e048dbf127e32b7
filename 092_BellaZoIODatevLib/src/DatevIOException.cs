using System;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// A failure of a DATEV import or export.
    /// </summary>
    public class DatevIOException : Exception
    {
        public DatevIOException()
        {
        }

        public DatevIOException(string message)
            : base(message)
        {
        }

        public DatevIOException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
