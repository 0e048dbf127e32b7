/*
 * Registers a history context function for AccountingCircle objects on the generic
 * versioned-history plugin, supplying an icon and a caption for each object's changes.
 */
using System;
using System.Drawing;
using System.Linq;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.HistoryAccountingCircle.Properties;
using MelnoFen.History;

namespace BellaZo.Base.HistoryAccountingCircle
{
    [ContextFunction(typeof(AccountingCircle), Caption = "CaptionContextFunction", Resources = typeof(Resources), Rank = "base-10_report_80_history_accounting_circle")]
    public class PluginHistoryAccountingCircle : PluginHistoryVersionedDataObject<AccountingCircle, AccountingCircleData>
    {
        public Image Image { get { return BellaZo.MelnoFen.Lib.Properties.Resources.History; } }
        public override string GetCaptionChangesForDataObject(AccountingCircle accountingCircle)
        {
            // A hyphen anywhere in the journal value, as in "3-5", selects the plural journal
            // caption; "7" selects the singular one.
            return Resources.CaptionAccountingCircle + " " + (accountingCircle.Journal.Contains("-") ? Resources.CaptionJournalNumberPlural : Resources.CaptionJournalNumberSingular) + ": " + accountingCircle.Journal;
        }
    }
}
