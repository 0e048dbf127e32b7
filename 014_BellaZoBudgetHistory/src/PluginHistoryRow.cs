/*
 * Sets up the row history plugin over rows and their row data, with the history/row access path.
 * It narrows its handle lookup to the rows of a single plan.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MelnoFen.History;
using MelnoFen.History.Classes;
using BellaZo.Budget.History.Properties;
using BellaZo.Budget.Lib;

namespace BellaZo.Budget.History
{
    public sealed class PluginHistoryRow : PluginHistoryDataDeletable<IRow, IRowData>
    {
        #region Constructors

        public PluginHistoryRow()
        {
            Caption = Resources.CaptionRow;
            Description = Resources.DescriptionRow;
            AccessPath = "history/row";
            AccessName = Resources.AccessCaptionRow;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A plan gives a new list of its rows. Null, which the is test rejects, or any other
        /// object falls through to the base lookup.
        /// </summary>
        protected override List<IRow> GetHandles(object related)
        {
            return (related is IPlan) ? ((IPlan) related).GetRows().ToList() : base.GetHandles(related);
        }

        #endregion Methods
    }
}
