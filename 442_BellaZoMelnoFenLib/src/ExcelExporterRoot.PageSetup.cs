using OfficeOpenXml;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// Whether the export holds the details of its rows: where the export offers them.
        /// </summary>
        protected bool ExportOptionWithDetails => OptionWithDetailsEnabled;

        /// <summary>
        /// Prints the sheet upright at the scale (in percent).
        /// </summary>
        protected void ConfigurePortrait(int scale)
        {
            Worksheet.PrinterSettings.Orientation = eOrientation.Portrait;
            Worksheet.PrinterSettings.Scale = scale;
        }
    }
}
