/*
 * Converts report data objects to and from stored rows and keeps each one in its owning report's
 * collection. Insert parameters and row reading share one field order, report through column
 * schema.
 */
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ModelReportData.Properties;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.Mapping.ModelReportData
{
    public sealed class PluginModelReportData : PluginModel<IReportData>
    {
        public PluginModelReportData()
        {
            Config = Resources.Config;
            AutoLoad = false;
        }

        protected override void AfterInsert(IReportData reportData)
        {
            // Checks first so an object already in its report is not added twice after insert.
            if (!reportData.Report.Contains(reportData))
            {
                reportData.Report.Add(reportData);
            }
        }

        protected override void AfterSelect(IReportData reportData)
        {
            // Adds with no membership check, unlike AfterInsert.
            reportData.Report.Add(reportData);
        }

        protected override object[] ObjectToInsertParams(IReportData reportData)
        {
            return new object[] { reportData.Report, reportData.Number, reportData.Name, reportData.Description, reportData.RowSchema, reportData.ColumnSchema };
        }

        protected override IReportData RowToObject()
        {
            // Reads positions 1 to 6 in the order ObjectToInsertParams writes them.
            return new ReportData(Read<IReport>(1), ReadString(2), ReadString(3), ReadString(4), Read<IRowSchema>(5), Read<IColumnSchema>(6));
        }
    }
}
