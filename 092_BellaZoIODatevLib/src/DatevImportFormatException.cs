using BellaZo.IO.Datev.Lib.Properties;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// The file to import is in no DATEV format that can be imported.
    /// </summary>
    public class DatevImportFormatException : DatevIOException
    {
        public DatevImportFormatException()
            : base(Resources.ExceptionMessageDatevImportFormatException)
        {
        }
    }
}
