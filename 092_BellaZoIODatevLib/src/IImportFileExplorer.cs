/*
 * Inspects an import file and tries to create an IDatevFormat from it.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IImportFileExplorer
    {
        IDatevFormat TryCreateDatevFormat();
    }
}
