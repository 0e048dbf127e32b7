// Stand-in for FastReport's PDF export, written for this project from its one caller
// (415 BellaZo.Base.Lib.ReportCreator.ExportPdf): names the export kind handed to Report.Export;
// with no renderer here, no PDF is written.
namespace FastReport.Export.Pdf
{
    public class PDFExport
    {
    }
}
