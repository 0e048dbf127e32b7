/*
 * Sets up a history plugin for reports, taking its captions from resources, and narrows the
 * reports it returns for a related object to those linked to that row or column schema.
 */
using System.Collections.Generic;
using System.Linq;
using MelnoFen.History.Classes;
using BellaZo.Mapping.Lib;

namespace BellaZo.Mapping.HistoryReport
{
    public sealed class PluginHistoryReport : PluginHistoryDataDeletable<IReport, IReportData>
    {
        public PluginHistoryReport()
        {
            Caption = Properties.Resources.Caption;
            Description = Properties.Resources.Description;
            AccessPath = "history/report";
            AccessName = Properties.Resources.AccessCaption;
        }

        protected override List<IReport> GetHandles(object related)
        {
            // A row schema is checked before a column schema; any other object falls back to the
            // base lookup.
            if (related is IRowSchema schema)
                return GetHandles().Where(r => r.RowSchema == schema).ToList();

            if (related is IColumnSchema cs)
                return GetHandles().Where(r => r.ColumnSchema == cs).ToList();

            return base.GetHandles(related);
        }
    }
}
