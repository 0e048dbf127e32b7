/*
 * Offers a report action on generator cells that are not ignored and whose row object is an
 * ILinkedAccount. Handle decides whether the action applies, and Call then reads the cell column's
 * assessment, transaction data and date range and opens the account report through
 * PluginReportAccount, which must be assigned before Call runs.
 */
#region Using Directives

using System;
using System.Windows.Forms;

using MelnoFen.Kernel.Attributes;

using BellaZo.Base.Lib;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.ShowCellAccount.Properties;
using BellaZo.MelnoFen.Lib;

#endregion

namespace BellaZo.Mapping.ShowCellAccount
{
    public sealed class PluginShowCellAccount : TemplatePluginContextFunction<GeneratorCell>
    {
        #region Constructor

        public PluginShowCellAccount()
        {
            CaptionSingular = Resources.Caption;
            Rank            = "base-10_report_10_account";
            Shortcut        = Resources.Shortcut.Parse<Keys>();
            Category        = ContextFunctionCategory.Report;
        }

        #endregion

        #region Requirements

        [RequirementAttribute]
        public IPluginReportAccount PluginReportAccount { get; set; }

        #endregion

        protected override void Call(GeneratorCell cell)
        {
            IColumn column = cell.Column;

            // The cast holds because Handle only accepts rows whose object is an ILinkedAccount,
            // but the account it returns may still be null.
            IAccount? account = ( (ILinkedAccount)( cell.Row.Object! ) ).Account;

            Assessment         assessment      = column.Assessment;
            TransactionDataEnum transactionData = column.TransactionData;
            // A missing begin or end date becomes DateTime's default value rather than an open
            // bound.
            DateTime            begin           = column.Begin.GetValueOrDefault();
            DateTime            end             = column.End.GetValueOrDefault();

            PluginReportAccount.Show(account, null, assessment, transactionData, begin, end);
        }

        /// <summary>
        /// Cells whose value is ignored at their place (switched away) never offer this action.
        /// </summary>
        protected override bool Handle(GeneratorCell cell) =>
            cell.Type != CellType.Ignored && cell.Row.Object is ILinkedAccount;
    }
}
