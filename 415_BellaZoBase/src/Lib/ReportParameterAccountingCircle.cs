/*
 * Carries the parameters for an accounting circle report: the column names, the hidden subset of
 * those columns, dynamic columns keyed by column name, and filter and display options that are set
 * after construction. The constructor checks that the three collections are non-null and
 * consistent. It also sets the defaults: strikeout of cancellations and report details on, headers
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public class ReportParameterAccountingCircle : ReportParameterDefault
    {
        public ReportParameterAccountingCircle(string[] columns, string[] hiddenColumns, Dictionary<string, ReportColumnProxy> dynamicColumns)
        {
            Condition.ArgumentIsNotNull(columns, nameof(columns));
            Condition.ArgumentIsNotNull(hiddenColumns, nameof(hiddenColumns));
            Condition.ArgumentIsNotNull(dynamicColumns, nameof(dynamicColumns));
            // Every hidden column must also appear in columns. Empty arrays and duplicates pass
            // the check.
            Condition.ArgumentIs(hiddenColumns, h => h.All(x => columns.Contains(x)), nameof(hiddenColumns));
            // Each dynamic column key must equal one of the column names exactly.
            Condition.ArgumentIs(dynamicColumns, ds => ds.All(d => columns.Any(c => c == d.Key)), nameof(dynamicColumns));

            Columns = columns;
            HiddenColumns = hiddenColumns;
            DynamicColumns = dynamicColumns;
            // Bool options not set here, such as ShowCancelation and ShowConsolidated, start as
            // false.
            StrikeoutCancelation = true;
            Header = string.Empty;
            HeaderAddOn = string.Empty;
            ReportDetails = true;
        }

        public IAccountType AccountType { get; set; }

        public IAccount Account { get; set; }

        public AccountDegree AccountDegree { get; set; }

        /// <summary>
        /// Columns and DynamicColumns have no setter, so the references checked in the constructor
        /// cannot be replaced later.
        /// </summary>
        public string[] Columns { get; }

        /// <summary>
        /// The unit the report is limited to; null for all (amounts in the default unit).
        /// </summary>
        public IAccountingUnit ExplicitAccountingUnit { get; set; }

        /// <summary>
        /// Whether quantities of the explicit unit are reported instead of amounts.
        /// </summary>
        public bool Quantified { get; set; }

        public Dictionary<string, ReportColumnProxy> DynamicColumns { get; }

        public string Header { get; set; }

        public AccountingCircle.DateEnum AccountingCircleDateType { get; set; }

        public string HeaderAddOn { get; set; }

        /// <summary>
        /// The private setter is used only by the constructor, so the subset check against Columns
        /// keeps holding.
        /// </summary>
        public string[] HiddenColumns { get; private set; }

        public bool ShowCancelation { get; set; }

        public bool ShowColumnBalance { get; set; }

        public bool ShowCompressed { get; set; }

        public bool ShowConsolidated { get; set; }

        public bool StrikeoutCancelation { get; set; }

        public bool ReportDetails { get; set; }

        public User UserCreation { get; set; }

        public Form ParentForm { get; set; }
    }
}
