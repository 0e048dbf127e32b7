/*
 * Registers the cross table report under the reports menu, with execute, export and print rights
 * that switch the matching features on the form. Prepare loads the default accounting unit, the
 * date periods and the dynamic transaction data sources into each form and subscribes to
 * DemandBalances; UnPrepare unsubscribes. On demand, one date query is built from the form's
 * client, assessment, data kind and period. It is narrowed by account filters, and its simple
 * balances go back to the form.
 */
using System;
using System.Linq;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportCrossTable.Properties;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ReportCrossTable
{
    /// <summary>
    /// The cross table from the report menu: the balances of the accounts of one account type
    /// (rows) against those of another (columns), limited by the accounts of a third.
    /// </summary>
    public sealed class PluginReportCrossTable : PluginFunctionForm<FormCrossTable>
    {
        public PluginReportCrossTable()
        {
            // More than one cross table window may be open at a time.
            MultipleForms = true;

            Caption = Resources.MenuCaption;
            AccessPath = Constants.ACCESS_REPORT_CROSS_TABLE;
            AccessCaption = Resources.AccessCrosstableCaption;
            AccessDescription = Resources.Description;
            AccessPathBase = Constants.ACCESS_REPORT;
            AccessCaptionBase = Resources.CaptionBase;
            AccessDescriptionBase = Resources.DescriptionBase;
            MenuCaptionBase = Resources.CaptionBase;
            MenuPathBase = Constants.MENU_REPORTS;
            MenuPath = Constants.MENU_REPORT_CROSS_TABLE;
        }

        [Requirement]
        public IPluginDatePeriods PluginDatePeriods { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        protected override void DefineAccess()
        {
            DefineAccess(Constants.ACCESS_REPORT_CROSS_TABLE_EXECUTE, Resources.CaptionExecute, Resources.DescriptionExecute, (form, access) =>
                form.AllowExecute = access);
            DefineAccess(Constants.ACCESS_REPORT_CROSS_TABLE_EXPORT, Resources.CaptionExport, Resources.DescriptionExport, (form, access) =>
                form.AllowExport = access);
            DefineAccess(Constants.ACCESS_REPORT_CROSS_TABLE_PRINT, Resources.CaptionPrint, Resources.DescriptionPrint, (form, access) =>
                form.AllowPrint = access);
        }

        protected override void Prepare(FormCrossTable form)
        {
            form.DefaultAccountingUnit = PluginModelFacade.Default<IAccountingUnit>();
            form.AddDatePeriods(PluginDatePeriods.GetDatePeriods().ToArray());
            form.AddRange(PluginTransactionDataFacade.GetTransactionDataSourcesDynamicData().ToArray());
            form.DemandBalances += Form_DemandBalances;
        }

        protected override void UnPrepare(FormCrossTable form)
        {
            form.DemandBalances -= Form_DemandBalances;
        }

        /// <summary>
        /// The balances by row and column account (in this order), within the accounts of the
        /// inclusive filter and without those of the exclusive one.
        /// </summary>
        private void Form_DemandBalances(object sender, EventArgs e)
        {
            var form = (FormCrossTable)sender;
            // A missing begin or end date falls back to default(DateTime).
            var query = new QueryByDateParameter(form.MandatoryClient, form.Assessment, form.TransactionData,
                form.Begin.GetValueOrDefault(), form.End.GetValueOrDefault());
            // Sources are left out only when dynamic data is chosen and not all of its sources are
            // selected.
            if (form.TransactionData == TransactionDataEnum.Dynamic && !form.AllDynamicTransactionDataSelected)
            {
                query.Skip(form.DynamicTransactionDataSourcesToSkip.Select(si => si.Source).ToArray());
            }
            query.Add(new AccountFilter(form.RowAccountType, true));
            query.Add(new AccountFilter(form.ColumnAccountType, true));
            var inclusive = form.GetFilterAccountsInclusive().ToList();
            // The inclusive filter needs both an account type and at least one account. If either
            // is missing, no limit is applied and every account of the row and column types
            // counts.
            if (form.FilterInclusiveAccountType != null && inclusive.Any())
            {
                query.Add(new AccountFilter(form.FilterInclusiveAccountType, inclusive, false));
            }
            var exclusive = form.GetFilterAccountsExclusive().ToList();
            // The exclusive filter is likewise added only when a type and accounts are given, but
            // it is built from the account list alone, without the type.
            if (form.FilterExclusiveAccountType != null && exclusive.Any())
            {
                query.Add(new AccountFilter(exclusive, false));
            }

            // Uses simple balances, unlike the full balances of the balance list, and reads them
            // back through the same query object.
            form.Set(PluginTransactionDataFacade.GetSimpleBalances(query).GetBalances(query));
        }
    }
}
