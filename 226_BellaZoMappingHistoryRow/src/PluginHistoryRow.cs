/*
 * Registers a row history plugin whose constructor fills its caption, description, access path and
 * access name, while GetHandles picks the rows to show for a related report, row schema or row,
 * deferring to the base otherwise.
 */
using System.Collections.Generic;
using System.Linq;

namespace BellaZo.Mapping.HistoryRow
{
    public sealed class PluginHistoryRow : global::MelnoFen.History.Classes.PluginHistoryDataDeletable<Lib.IRow, Lib.IRowData>
    {
        public PluginHistoryRow()
        {
            Caption = Properties.Resources.Caption;
            Description = Properties.Resources.Description;
            AccessPath = "history/row";
            AccessName = Properties.Resources.AccessCaption;
        }


        protected override List<Lib.IRow> GetHandles(object related)
        {
            if (related is Lib.IReport report)
            {
                // A report without a RowSchema falls through to the later type checks.
                if (report.RowSchema != null) return report.RowSchema.GetRows().ToList();
            }

            if (related is Lib.IRowSchema rs)
            {
                return rs.GetRows().ToList();
            }

            if (related is Lib.IRow r)
            {
                // Keeps rows from the parameterless GetHandles whose ParentRow or AlternativeRow
                // equals r under ==.
                return GetHandles().Where(row => row.ParentRow == r || row.AlternativeRow == r).ToList();
            }


            // Any other related object, null included, goes to the base lookup.
            return base.GetHandles(related);
        }

    }

   
}
