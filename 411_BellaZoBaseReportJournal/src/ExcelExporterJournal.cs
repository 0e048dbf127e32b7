/*
 * Adapts the accounting-circle Excel export to a journal range: the header details and every
 * worksheet caption show the begin and end journal numbers.
 */
using System;
using System.Collections.Generic;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Base.ReportJournal
{
    public sealed class ExcelExporterJournal : ExcelExporterAccountingCircle
    {
        public ExcelExporterJournal(IAccountingUnit defaultAccountingUnit, ReportParameterAccountingCircle parameter) :
            base(defaultAccountingUnit, parameter)
        {
        }

        /// <summary>
        /// Set both before the header or caption is built; unset values print as 0.
        /// </summary>
        public int JournalNumberEnd { get; set; }
        public int JournalNumberBegin { get; set; }

        protected override IEnumerable<Tuple<string, string>>
            GetHeaderDetails()
        {
            return new Tuple<string, string>[]
            {
            new Tuple<string, string>(Properties.Resources.JournalNumberBegin,JournalNumberBegin.ToString()),
            new Tuple<string, string>(Properties.Resources.JournalNumberEnd,JournalNumberEnd.ToString())
            };
        }
        protected override string GetWorksheetCaption(Tuple<IAccount, FullBalance, IEnumerable<AccountingRowAccount>> data)
        {
            // The data argument is unused, so every worksheet gets the same caption, e.g. header
            // "Journal", begin 5, end 12 gives "Journal 5-12".
            return ReportParameter.Header + " " + JournalNumberBegin + "-" + JournalNumberEnd;
        }
    }

}
