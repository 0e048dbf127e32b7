using System;
using System.Collections.Generic;
using BellaZo.Base.ReportsLib;
using MelnoFen.Kernel.Interfaces;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// The account sheet (402).
    /// </summary>
    public interface IPluginReportAccount : IPlugin
    {
        void Show(IAccount account);

        void Show(IAccount account, IAccountingUnit accountingUnit, Assessment assessment, TransactionDataEnum transactionData, DateTime? begin, DateTime? end);
    }

    /// <summary>
    /// The open item list of a main account (412).
    /// </summary>
    public interface IPluginReportOpenItemList : IPlugin
    {
        void Show(IMainAccount account, IAccountingUnit accountingUnit, Assessment assessment, TransactionDataEnum transactionData, DateTime? begin, DateTime? end);
    }

    /// <summary>
    /// The protocol (413), here showing the drafts.
    /// </summary>
    public interface IPluginReportProtocol : IPlugin
    {
        void ReportDrafts();
    }

    /// <summary>
    /// The search over given circles (417).
    /// </summary>
    public interface IPluginFilterAccountingCircles : IPlugin
    {
        void Filter(AccountingCircle[] accountingCircles);
    }

    /// <summary>
    /// The tracking of a circle through its cancellations and clearings (431).
    /// </summary>
    public interface IPluginTrackAccountingCircle : IPlugin
    {
        void Track(AccountingCircle accountingCircle);
    }

    /// <summary>
    /// The list of accounting circles (415's FormAccountingCircle): modal, or beside the work.
    /// </summary>
    public interface IPluginReportAccountingCircles : IPlugin
    {
        void Show(IEnumerable<AccountingCircle> accountingCircles);

        void Show(IEnumerable<AccountingCircle> accountingCircles, string caption, string details, SettingsReportAccountingCircle settings);

        void ShowAsync(IEnumerable<AccountingCircle> accountingCircles);

        void ShowAsync(IEnumerable<AccountingCircle> accountingCircles, string caption);
    }
}
