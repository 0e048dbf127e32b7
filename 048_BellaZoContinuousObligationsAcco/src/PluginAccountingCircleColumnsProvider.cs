/*
 * Supplies four report columns for accounting circles: obligation id, number, name and due date,
 * each declared by an attribute that names a public getter. Every getter first checks whether the
 * circle is dynamic and comes from one fixed source id. If so, the obligation is looked up through
 * the facade by the source reference. Otherwise it comes from the persisted Link whose
 * IdAccountingCircle matches. Link lookups are cached per circle in two instance fields, and
 * missing values come back as empty strings.
 */
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.AccountingCircleColumnsProvider.Properties;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.ContinuousObligations.AccountingCircleColumnsProvider
{
    /// <summary>
    /// Each attribute pairs a resource key for the header with the name of the getter below; the id
    /// and number columns both carry rank 101.
    /// </summary>
    [ReportAccountingCircleColumn("DisplayNameColumnObligationId", "GetObligationId", Width = 60, Rank = 101u, DefaultContextFunctionRank = "continuousobligation-show", ResourceType = typeof(Resources))]
    [ReportAccountingCircleColumn("DisplayNameColumnObligationNumber", "GetObligationNumber", Width = 100, Rank = 101u, DefaultContextFunctionRank = "continuousobligation-show", ResourceType = typeof(Resources))]
    [ReportAccountingCircleColumn("DisplayNameColumnObligationName", "GetObligationName", Width = 200, Rank = 102u, DefaultContextFunctionRank = "continuousobligation-show", ResourceType = typeof(Resources))]
    [ReportAccountingCircleColumn("DisplayNameColumnObligationDueDate", "GetObligationDueDate", Width = 80, Rank = 103u, DefaultContextFunctionRank = "continuousobligation-show", ResourceType = typeof(Resources))]
    public sealed class PluginAccountingCircleColumnsProvider : Plugin
    {
        /// <summary>
        /// Hold the most recently queried circle and its link, so the columns of one row share a
        /// single link query.
        /// </summary>
        private AccountingCircle _lastAccountingCircle;
        private Link _lastLink;

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }


        public object GetObligationDueDate(AccountingCircle accountingCircle)
        {
            // A dynamic circle has no persisted link, so the due date is the circle's own
            // AccountingDate rather than the obligation's.
            if (IsDynamicWithReferenceToObligation(accountingCircle))
            {
                return accountingCircle.AccountingDate;
            }

            DateTime dueDate = GetPersistedLink(accountingCircle).GetIfNotNull(l => l.AccountingDate);

            // A default DateTime is shown as an empty cell instead of the minimum date.
            return dueDate != default(DateTime) ? (object)dueDate : string.Empty;
        }

        public object GetObligationName(AccountingCircle accountingCircle)
        {
            return GetObligation(accountingCircle).GetIfNotNull(o => o.Name, string.Empty);
        }

        public object GetObligationId(AccountingCircle accountingCircle)
        {
            // The id is converted to text so every branch returns a string.
            return GetObligation(accountingCircle).GetIfNotNull(o => o.Id.ToString(), string.Empty);
        }

        public object GetObligationNumber(AccountingCircle accountingCircle)
        {
            return GetObligation(accountingCircle).GetIfNotNull(o => o.Number, string.Empty);
        }

        private ContinuousObligation GetObligation(AccountingCircle accountingCircle)
        {
            if (IsDynamicWithReferenceToObligation(accountingCircle))
            {
                //s.Reference ermöglicht es, den Originalbeleg über die PluginModelFacade auf andere Plugins abzugreifen.
                return PluginModelFacade.Lookup<ContinuousObligation>(accountingCircle.Source.Reference);
            }
            return GetPersistedLink(accountingCircle).GetIfNotNull(l => l.Obligation, null);
        }

        private Link GetPersistedLink(AccountingCircle accountingCircle)
        {
            //Bei diesem Plugin wird immer derselbe AccountingCircle für die Spalten abgefragt.
            //Um innerhalb einer Zeile nicht bei jeder Spalte neu abzufragen, wird der zuletzt abgefragte gemerkt,
            //und nur abgefragt, wenn der AccountingCircle wechselt, also in neuer Zeile.
            if (accountingCircle == _lastAccountingCircle)
            {
                return _lastLink;
            }

            _lastAccountingCircle = accountingCircle;
            // When several links match the circle, the last available one wins. A null result is
            // cached as well, so a row without a link is not queried again.
            _lastLink = PluginModelFacade.GetAvailable<Link>().LastOrDefault(l => l.IdAccountingCircle == accountingCircle.Id);
            return _lastLink;
        }

        private static bool IsDynamicWithReferenceToObligation(AccountingCircle accountingCircle)
        {
            // Both conditions are required; a dynamic circle from any other source takes the
            // persisted-link path.
            return accountingCircle.IsDynamic && accountingCircle.Source.Id == "2C049BA4-8911-4888-A749-378296FDE1C0";
        }
    }

}
