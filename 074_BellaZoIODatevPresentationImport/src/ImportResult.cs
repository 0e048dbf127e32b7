/*
 * Carries one settable integer, RowsOverAll, as an import's result.
 */
namespace BellaZo.IO.Datev.PresentationImport
{
    internal class ImportResult
    {
        public int RowsOverAll { get; set; }
    }
}
