using System;
using System.Linq;

namespace BellaZo.MelnoFen.Lib
{
    public abstract partial class ExcelExporterRoot
    {
        /// <summary>
        /// A setup of the export asked before it is written (e.g. a dialog for its options);
        /// false cancels the export.
        /// </summary>
        public Func<ExcelExporterRoot, bool> AdditionalSetup { get; set; }

        /// <summary>
        /// Whether the report preset for auditing is offered beside the others.
        /// </summary>
        public bool ReportPresetAuditing { get; private set; }

        public void PublishReportPresets(uint count)
        {
            PublishReportPresets((int)count);
        }

        public void PublishReportPresetAuditing()
        {
            ReportPresetAuditing = true;
        }

        /// <summary>
        /// Whether the workbook already holds a sheet of the name.
        /// </summary>
        protected bool ExistsWorkSheet(string name)
        {
            return _package != null && _package.Workbook.Worksheets.Any(w => w.Name == name);
        }
    }
}
