using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The page of the import and export window that exports a client's chart of accounts (or a
    /// part of it) as a template.
    /// </summary>
    public interface IPluginControlImportExportTemplate : IPluginControlImportExport
    {
    }
}
