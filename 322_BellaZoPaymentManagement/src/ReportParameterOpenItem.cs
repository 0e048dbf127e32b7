/*
 * Holds the column layout and view supporter that an open-item report needs. The constructor
 * checks the argument arrays against each other and stores them in properties that are read-only
 * from outside.
 */
using BellaZo.Payment.Management;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Payment.Management
{
    public class ReportParameterOpenItem : ReportParameterBase
    {


        /// <summary>
        /// Header texts, one for each entry in Columns at the same position.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.String> ColumnHeaders { get; private set; }



        public System.Collections.Generic.IEnumerable<System.String> ColumnHeadersBankAccountsSummary { get; private set; }



        public System.Collections.Generic.IEnumerable<System.String> Columns { get; private set; }




        public System.Collections.Generic.IEnumerable<System.String> ColumnsBankAccountsSummary { get; private set; }








        public OpenItemViewSupporter ViewSupporter { get; private set; }



        public System.Collections.Generic.IEnumerable<System.String> VisibleColumns { get; private set; }



        public ReportParameterOpenItem(OpenItemViewSupporter viewSupporter, string[] columns, string[] visibleColumns, string[] columnHeaders, string[] columnsBankAccountsSummary, string[] columnHeadersBankAccountsSummary)
        {
            // Preconditions
            Condition.ArgumentIsNotNull(viewSupporter, nameof(viewSupporter));
            Condition.ArgumentIsNotNull(columns, nameof(columns));
            Condition.ArgumentIsNotNull(visibleColumns, nameof(visibleColumns));
            // There may be fewer visible columns than columns, e.g. 3 of 5, but never more. The
            // names themselves are not checked against Columns.
            Condition.ArgumentIs(visibleColumns, hs => hs.Length <= columns.Length, nameof(visibleColumns), "");
            // Headers must match columns one to one by length, so 5 columns need exactly 5
            // headers.
            Condition.ArgumentIs(columnHeaders, hs => hs.Length == columns.Length, nameof(columnHeaders), "");
            // The same length rule applies to the bank accounts summary, separately from the main
            // columns.
            Condition.ArgumentIs(columnHeadersBankAccountsSummary, hs => hs.Length == columnsBankAccountsSummary.Length, nameof(columnHeadersBankAccountsSummary), "");

            this.Columns = columns;
            this.ColumnHeaders = columnHeaders;
            this.ColumnHeadersBankAccountsSummary = columnHeadersBankAccountsSummary;
            this.VisibleColumns = visibleColumns;
            this.ViewSupporter = viewSupporter;
            this.ColumnsBankAccountsSummary = columnsBankAccountsSummary;
        }
    }
}
