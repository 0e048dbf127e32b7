/*
 * Header of an exchange file. Fiscal year start, import origin, impersonal account length and
 * currency tag can be read. Accounting type, purpose and description can only be written.
 * GetExportHeaderLine renders the header as one line, and its second overload takes explicit
 * period bounds, currency tag and purpose.
 */
using System;

namespace BellaZo.IO.Datev.Lib
{
    public interface IDatevHeader
    {
        string AccountingType { set; }
        string AccoutingPurpose { set; }
        string Description { set; }
        DateTime FiscalYearBegin { get; }
        bool IsImportFromDatev { get; }
        int LengthImpersonalAccounts { get; }
        string TagCurrency { get; set; }
        string GetExportHeaderLine();
        string GetExportHeaderLine(DateTime accountingDateBegin, DateTime accountingDateEnd, string tagCurrency, string accountingPurpose);
    }
}
