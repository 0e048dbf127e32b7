using System;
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
}
