/*
 * One export record: its row text, flags for the kind of row, and whether the record can be
 * exported or was exported.
 */
namespace BellaZo.IO.Datev.Lib
{
    public interface IExportInformation : IImportExportInformation
    {
        string Row { get; set; }
        bool CanExport { get; }
        bool WasExported { get; set; }
        bool IsDataRow { get; }
        /// <summary>
        /// IsDataRow is read-only, while the format and header flags below can be set.
        /// </summary>
        bool IsFormatRow { get; set; }
        bool IsHeaderRow { get; set; }
    }
}
