/*
 * Adds two Ctrl+D context actions, one for simple balances and one for details objects. The
 * balance action merges a selection of balances into one details object and passes it to the
 * details action. The details action builds the detail rows in a job behind a progress dialog,
 * refilling that same object, and shows the result unless the job was cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportBalanceDetails.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using BellaZo.Base.ReportsLib;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Base.ReportBalanceDetails
{
    /// <summary>
    /// Both entries share caption, rank and shortcut; the Execute name picks which public method
    /// runs for the selected object type.
    /// </summary>
    [ContextFunction(typeof(SimpleBalance), Resources = typeof(Resources), Caption = "Caption", Rank = "base-10_report_30_details", Shortcut = Keys.D | Keys.Control, Execute = "ExecuteOnSimpleBalance")]
    [ContextFunction(typeof(Lib.Details), Resources = typeof(Resources), Caption = "Caption", Rank = "base-10_report_30_details", Shortcut = Keys.D | Keys.Control, Execute = "ExecuteOnDetails")]

    public sealed class PluginReportBalanceDetails : Plugin
    {
        #region public properties

        [Requirement]
        public IPluginDetails PluginDetails { get; set; }

        /// <summary>
        /// Only its GetAccountingCircles method is used, handed to the builder as a delegate rather
        /// than called here.
        /// </summary>
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        #endregion

        #region public void ExecuteOnSimpleBalance (simpleBalances)

        public void ExecuteOnSimpleBalance(IEnumerable<SimpleBalance> balances)
        {
            // The input is read once into an array, because the queries below enumerate the
            // selection several times.
            var listBalance = balances.ToArray();
            // Two balances with the same transaction data give one distinct value, which is kept;
            // different values fall back to Both.
            var listTransaction = listBalance.Select(b => b.TransactionData).Distinct();
            // Balances that share their transaction data keep it; a selection mixing them uses All.
            var transaction = (listTransaction.IsSingle() ? listTransaction.Single() : TransactionDataEnum.Both);
            // Single on the distinct assessments throws unless every balance shares one
            // assessment, and Begin and End span the earliest start to the latest end.
            var details = new Lib.Details {
                Source = listBalance.ToList(),
                Text = SimpleBalance.ToString(listBalance),
                Assessment = listBalance.Select(b => b.Assessment).Distinct().Single(),
                Begin = listBalance.Min(b => b.BeginProgression),
                End = listBalance.Max(b => b.EndProgression),
                TransactionData = transaction,
            };
            // Unit and quantification are copied only when all balances agree on both; a mix of
            // them keeps the details' defaults, all units by amount.
            if (listBalance.Select(b => new { b.AccountingUnit, b.Quantified }).Distinct().IsSingle())
            {
                // Because the distinct pairs were single, each separate Single here cannot throw.
                details.AccountingUnit = listBalance.Select(b => b.AccountingUnit).Distinct().Single();
                details.Quantified = listBalance.Select(b => b.Quantified).Distinct().Single();
            }
            ExecuteOnDetails(details);
        }

        #endregion

        #region public void ExecuteOnDetails (details)

        public void ExecuteOnDetails(Lib.Details details)
        {
            // The builder and its source of circles are prepared on the calling thread, before
            // the job starts.
            var builder = new BalanceDetailBuilder {
                AccountingUnit = details.AccountingUnit,
                Quantified = details.Quantified,
                ReceiveAccountingCircles = PluginTransactionDataFacade.GetAccountingCircles
            };
            // A null assessment picks the plain caption, any other the plan caption, with the
            // details text formatted into it.
            var worker = new AsyncProcessProgressSupporter(
                string.Format(details.Assessment == null ? Resources.CaptionDetails : Resources.CaptionDetailsPlan, details.Text));
            worker.StartWithProgressDialog(() => {
                // Clearing first makes a rerun on an existing details object replace its rows
                // instead of appending to them.
                details.Clear();
                details.AddRange(builder.GetDetails(details.Source));
            });
            // After a cancel nothing is shown, even if the details object was already cleared.
            if (!worker.Canceled)
                PluginDetails.Show(details);
        }

        #endregion
    }
}
