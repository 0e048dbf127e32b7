/*
 * Imports a DATEV wage file for the chosen client through a fixed pipeline over one shared
 * ImportStore. The steps run in order: read the raw lines, let the derived class translate them
 * into book stack rows, and validate them. Validation runs again after the user links unknown wage
 * codes. Then the payrolls are built, reconciled by a cancellable processor and saved in a
 * transaction repeater. Each step ends the run with a status text when its output is missing,
 * invalid or cancelled. Derived classes must set ImportStore in CreateImportStore and
 * BookStackData in TranslateRawData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using global::MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payroll.Lib;
using BellaZo.Payroll.ImportDatevWage.Properties;

namespace BellaZo.Payroll.ImportDatevWage
{
    /// <summary>
    /// Base of both DATEV wage imports: reads the chosen file into the import store, lets the
    /// derived import translate it into book stack rows, validates them (the user assigns unknown
    /// wage codes to wage elements), builds the payrolls and reconciles them with the stored ones,
    /// then saves the result in one transaction.
    /// </summary>
    public abstract class PluginImportDatevWage : TemplatePluginControl<ControlImportDatevWage>, IPluginControlImportExport
    {
        protected PluginImportDatevWage()
        {
            Group = Resources.Group;
            Caption = Resources.Caption;
        }

        [Requirement]
        public IPluginPayrollAccountSystem PluginPayrollAccountSystem { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        /// <summary>
        /// `new` hides the base Available, so code holding the base type still reads the base
        /// member.
        /// </summary>
        public new abstract bool Available { get; }

        /// <summary>
        /// State of the current run. It is replaced on every import and also read by the cancel
        /// handler.
        /// </summary>
        protected ImportStore ImportStore { get; set; }

        /// <summary>
        /// Must assign ImportStore. If it stays null, Import sets the not-ready status and stops.
        /// </summary>
        protected abstract void CreateImportStore();

        /// <summary>
        /// Expected to set ImportStore.BookStackData from RawImportData. If it stays null, Import
        /// ends without changing the status.
        /// </summary>
        protected abstract void TranslateRawData();

        protected override void DefineAccess()
        {
            DefineAccess(Lib.Constants.ACCESS_IMPORT_DATEV_WAGE, Resources.AccessCaption, Resources.AccessDescription);
        }

        protected override void Prepare()
        {
            // The client list is filled once, when the control is prepared.
            BaseControl.Add(PluginModelFacade.GetAvailable<IMandatoryClient>().ToList());
            BaseControl.Execute += BaseControl_Execute;
            BaseControl.Cancel += BaseControl_Cancel;
        }

        protected override void UnPrepare()
        {
            // Removes the same handlers that Prepare added, so preparing again does not attach
            // them twice.
            BaseControl.Execute -= BaseControl_Execute;
            BaseControl.Cancel -= BaseControl_Cancel;
        }

        protected override void UpdateAccess()
        {
            BaseControl.Enabled = Access(Lib.Constants.ACCESS_IMPORT_DATEV_WAGE);
        }

        private void BaseControl_Cancel(object sender, EventArgs e)
        {
            // Does nothing before the first import. Only the processing step receives this token
            // source.
            ImportStore?.CancellationTokenSource.Cancel();
        }

        private void BaseControl_Execute(object sender, TypedEventArgs<System.IO.FileInfo> e)
        {
            // Stops before reading anything when no client is chosen or the file does not exist.
            if (BaseControl.MandatoryClient == null || !e.Argument.Exists)
            {
                Status = Resources.StatusNotReadyToImport;
                return;
            }

            // The control stays locked for the whole run. The finally block unlocks it and
            // disables cancel even when Import throws.
            BaseControl.Locked = true;
            try
            {
                Import();
            }
            catch (Exception ex)
            {
                Status = Resources.StatusNotReadyToImport;
                // Any exception ends in a warning box and a trace entry. Whatever the store
                // already holds is kept.
                MessageBox.Show(Resources.MessageUnexpectedErrorReadingImportFile, Resources.Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Trace.WriteLine(ex);
            }
            finally
            {
                BaseControl.Locked = false;
                BaseControl.CanCancel = false;
            }
        }

        private void Import()
        {
            // Cleared first, so a store from an earlier run is not reused when CreateImportStore
            // sets none.
            ImportStore = null;
            CreateImportStore();
            if (ImportStore == null)
            {
                Status = Resources.StatusNotReadyToImport;
                return;
            }

            ImportStore.IsPreProcessingRunning = true;
            // Read as ISO-8859-1 and kept as a list, because GetWageCodeComment scans these lines
            // again.
            ImportStore.RawImportData = new ImportFileReader(ImportStore.ImportFile).ReadFile(Encoding.GetEncoding("ISO-8859-1")).ToList();
            // Reset so that a null after TranslateRawData means the derived import produced no
            // rows.
            ImportStore.BookStackData = null;
            TranslateRawData();
            ImportStore.IsPreProcessingRunning = false;
            if (ImportStore.BookStackData == null)
            {
                return;
            }
            // Materialised because the rows are validated up to twice and then built.
            ImportStore.BookStackData = ImportStore.BookStackData.ToList();

            ImportStore.ResultValidationDatevWageImportData = Validate(ImportStore.BookStackData);
            // The dialog opens only for unlinked codes. Validation is repeated only when the user
            // confirms, so that the links just saved count. If the user cancels, the first result
            // stands.
            if (ImportStore.ResultValidationDatevWageImportData.AreNotLinkedWageCodes && AssignWageCodes(ImportStore.ResultValidationDatevWageImportData.NotLinkedWageCodes))
            {
                ImportStore.ResultValidationDatevWageImportData = Validate(ImportStore.BookStackData);
            }
            if (!ImportStore.ResultValidationDatevWageImportData.ValidToCreatePayrolls)
            {
                Status = ImportStore.ResultValidationDatevWageImportData.AreNotLinkedWageCodes
                    ? Resources.StatusAssignmentWageCodesNotComplete
                    : Resources.StatusNotReadyToImport;
                return;
            }

            ImportStore.IsPayrollProcessingRunning = true;
            // The builder gets the current wage elements and employees.
            var builder = new PayrollBuilder(PluginModelFacade.GetAvailable<WageElement>(), PluginPayrollAccountSystem.GetEmployees());
            ImportStore.ResultPayrollBuilder = builder.BuildPayrolls(ImportStore.BookStackData);

            // Stored payrolls and rules are passed as delegates, so the processor fetches them
            // only when it uses them.
            var processor = new PayrollImportProcessor(
                () => PluginModelFacade.GetAvailable<Lib.Payroll>(),
                PluginPayrollAccountSystem.GetWageAccount,
                PluginPayrollAccountSystem.GetPersonnelGroup,
                () => PluginModelFacade.GetAvailable<BillingAccountRule>(),
                () => PluginModelFacade.GetAvailable<CausationAccountRule>());
            // When ProgressMax is 0, progress is 0 instead of a division by zero. If both values
            // are integers, 3 of 8 gives 100*3/8 = 37.
            processor.ReportProgress += (s, a) => Progress = a.ProgressMax == 0 ? 0 : 100 * a.Progress / a.ProgressMax;
            // Cancel is offered only while the processor runs.
            BaseControl.CanCancel = true;
            ImportStore.ResultPayrollImportProcessor = processor.Process(ImportStore.ResultPayrollBuilder.Payrolls.ToList(), ImportStore.CancellationTokenSource);
            BaseControl.CanCancel = false;
            ImportStore.IsPayrollProcessingRunning = false;

            // Checked after Process returns: a cancelled run saves nothing.
            if (ImportStore.CancellationTokenSource.IsCancellationRequested)
            {
                Status = Resources.StatusCanceled;
                return;
            }

            var result = ImportStore.ResultPayrollImportProcessor;
            // The result is captured in a local, and Save runs in a repeater cloned under the
            // import's caption.
            PluginTransactionRepeater.Clone(Resources.Caption).Start(() => Save(result));
            Progress = 100;
            // The status reports the counts of payrolls added, completed, duplicated and deleted.
            Status = string.Format(Resources.StatusImported, result.PayrollsToAdd.Count, result.PayrollsCompleted.Count(),
                result.PayrollsDuplicates.Count(), result.PayrollsToDelete.Count);
        }

        /// <summary>
        /// Shows the codes no wage element knows; the links the user assigns are saved. False when
        /// the user cancels.
        /// </summary>
        private bool AssignWageCodes(IEnumerable<string> codes)
        {
            // The dialog is disposed on every path out of this block.
            using (var dialog = new FormDialogAssignWageElementCodes())
            {
                dialog.Text = Resources.Caption;
                dialog.WageElements = PluginModelFacade.GetAvailable<WageElement>().ToList();
                foreach (var code in codes)
                {
                    dialog.AddCode(code, GetWageCodeComment(code));
                }
                // Any result other than OK returns false and saves no links.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                var links = dialog.GetAssignedLinks().ToArray();
                // Confirming without any assignment still returns true, so Import validates again.
                if (links.Any())
                {
                    PluginModelFacade.Save(links);
                }
                return true;
            }
        }

        /// <summary>
        /// The wage element names that the import file gives for a code (DATEV wage list only).
        /// </summary>
        private string GetWageCodeComment(string code)
        {
            // Splits each raw line on semicolons and keeps lines with at least 12 fields whose
            // third field, trimmed, equals the code. The twelfth field's text without quotes is
            // taken. For code "2000", a line with " 2000 " in field three and "\"Bonus\"" in field
            // twelve yields Bonus. If no name is found, the result is an empty string.
            return ImportStore.RawImportData
                .Select(row => row.Split(';'))
                .Where(parts => parts.Length > 11 && parts[2].Trim() == code)
                .Select(parts => parts[11].Trim().Trim('"'))
                .FirstOrDefault(name => !string.IsNullOrEmpty(name)) ?? string.Empty;
        }

        private ResultValidationDatevWageImportData Validate(IEnumerable<IIORowDatevBookStack> rows)
        {
            // Reference lists are fetched once per validation, not once per row.
            var elements = PluginModelFacade.GetAvailable<WageElement>().ToList();
            var employees = PluginPayrollAccountSystem.GetEmployees().ToList();
            var expense = PluginPayrollAccountSystem.GetAvailableWageElementsExpense().ToList();
            var liability = PluginPayrollAccountSystem.GetAvailableWageElementsLiability().ToList();

            // The wage code is the contra account number as text. The employee account comes from
            // the cost center or cost object.
            var codes = rows.Select(r => new { Row = r, Code = r.AccountContra.AccountNumber.ToString(), Employee = GetEmployeeAccountInformation(r) }).ToList();
            // The first wage element linked to the code; null means the code is unlinked.
            Func<string, WageElement> elementOf = code => elements.FirstOrDefault(e => e.IsWageCodeLinked(code));

            // A row is ambiguous when its cost center and cost object differ. An employee account
            // is unknown when no employee matches it numerically. Rows with an employee conflict
            // when their element is a liability element but not an expense element. Rows without
            // an employee conflict in the opposite case.
            return new ResultValidationDatevWageImportData
            {
                AreImportData = codes.Any(),
                NotUniqueEmployeeAccountInformation = codes.Any(c => c.Row.HasCostCenter && c.Row.HasCostObject
                    && c.Row.AccountCostCenter.AccountNumber.Value != c.Row.AccountCostObject.AccountNumber.Value),
                UnknownEmployeeAccounts = codes.Where(c => c.Employee != null
                        && !employees.Any(a => AccountNumberMatch.MatchNumeric(a, c.Employee.AccountNumber.Value)))
                    .Select(c => c.Employee).ToList(),
                NotLinkedWageCodes = codes.Select(c => c.Code).Distinct().Where(code => elementOf(code) == null).ToList(),
                WageCodesExpenseConflictToLiability = codes.Where(c => c.Employee != null && elementOf(c.Code) != null
                        && !expense.Contains(elementOf(c.Code)) && liability.Contains(elementOf(c.Code)))
                    .Select(c => c.Code).Distinct().ToList(),
                WageCodesLiabiltityConflictToExpense = codes.Where(c => c.Employee == null && elementOf(c.Code) != null
                        && !liability.Contains(elementOf(c.Code)) && expense.Contains(elementOf(c.Code)))
                    .Select(c => c.Code).Distinct().ToList()
            };
        }

        private static IDatevAccount GetEmployeeAccountInformation(IIORowDatevBookStack row)
        {
            // Without a cost center or cost object, the row has no employee (a liability row in
            // Validate).
            if (!row.HasCostCenter && !row.HasCostObject)
                return null;

            // When both are present, the cost center wins.
            return row.HasCostCenter ? row.AccountCostCenter : row.AccountCostObject;
        }

        private void Save(ResultPayrollImportProcessor result)
        {
            // Deletions run before any additions, with duplicates removed so that no payroll is
            // deleted twice.
            if (result.PayrollsToDelete.Any())
                PluginModelFacade.Delete(result.PayrollsToDelete.Distinct().ToArray());

            foreach (var payroll in result.PayrollsToAdd)
            {
                // Each new payroll is saved before its dependents: its last data, entries,
                // accountings, billings and causations. Empty collections are skipped.
                PluginModelFacade.Save(new[] { payroll });
                if (payroll.HasData)
                    PluginModelFacade.Save(new[] { payroll.GetLast() });
                if (payroll.WageEntries.Any())
                    PluginModelFacade.Save(payroll.WageEntries.ToArray());
                if (payroll.WageAccountings.Any())
                    PluginModelFacade.Save(payroll.WageAccountings.ToArray());
                if (payroll.GetAvailableBillings().Any())
                    PluginModelFacade.Save(payroll.GetAvailableBillings().ToArray());
                if (payroll.GetAvailableCausations().Any())
                    PluginModelFacade.Save(payroll.GetAvailableCausations().ToArray());
            }

            // Items added to existing payrolls are saved after all new payrolls.
            if (result.WageEntriesToAdd.Any())
                PluginModelFacade.Save(result.WageEntriesToAdd.ToArray());
            if (result.WageAccountingsToAdd.Any())
                PluginModelFacade.Save(result.WageAccountingsToAdd.ToArray());
            if (result.BillingsToAdd.Any())
                PluginModelFacade.Save(result.BillingsToAdd.ToArray());
        }
    }
}
