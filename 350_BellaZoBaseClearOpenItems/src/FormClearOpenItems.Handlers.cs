/*
 * Routes the form's UI events to its methods. The book, execute and, indirectly, validate actions
 * raise demand events for an outside listener. A change of assessment or account empties the list,
 * recomputes the buttons and, when evaluation is possible, asks for the selection to be validated.
 * Export builds a report parameter from the current choices and hands the filtered balances to an
 * Excel exporter. Closing first cancels list work, then stores the current view in the settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ClearOpenItems
{
    partial class FormClearOpenItems
    {
        // Event Handlers
        private void ButtonBook_Click(object sender, EventArgs e)
        {
            OnDemandBook();
        }

        private void ButtonExecute_Click(object sender, EventArgs e)
        {
            OnDemandSubtotals();
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            ExportToExcel();
        }

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        private void ComboBoxAssessment_Changed(object sender, EventArgs e)
        {
            Clear();
            UpdateButton();

            // UpdateButton has just set this flag; it is true only when an account with available
            // open items is selected, so validation is requested only in that case.
            if (_buttonExecute.Enabled)
                OnDemandValidateSelection();
        }

        private void ControlNavigator_AccountChanged(object sender, EventArgs e)
        {
            Clear();
            UpdateButton();

            if (_buttonExecute.Enabled)
                OnDemandValidateSelection();
        }

        private void ControlNavigator_AccountTypeChanged(object sender, EventArgs e)
        {
            // Keeps the list's SEPA mandate columns in step with the newly chosen account type.
            UpdateInternalAccountTypes();
        }

        private void ControlOpenItemList_Changed(object sender, EventArgs e)
        {
            UpdateButton();
            UpdateDetails(_controlOpenItemList.CurrentView);
        }

        private void ControlOpenItemList_ProgressChanged(object sender, EventArgs e)
        {
            // Mirrors the list's progress into the form's own Progress property.
            Progress = _controlOpenItemList.Progress;
        }

        private void ExportToExcel()
        {
            // Mandates takes the first internal account type in the navigator's account type set,
            // or null when no account type is chosen.
            ReportParameterClearOpenItems parameter = new ReportParameterClearOpenItems
            {
                Assessment = Assessment,
                MandatoryClient = MandatoryClient,
                Account = Account,
                Mandates = _controlNavigator.AccountType?.GetSet().OfType<IInternalAccountType>().FirstOrDefault()
            };

            var exporter = new ExcelExporterClearOpenItems(DefaultAccountingUnit, parameter, _controlOpenItemList.GetFilteredBalances())
            {
                OptionExcelAddInEnabled = false,
                OptionWithDetailsEnabled = false,
                VisibleColumns = _controlOpenItemList.VisibleColumns
            };

            // With no account, the null-conditional gives null and the concatenation yields just
            // "Offene Posten ".
            exporter.StartExport(this.Text, "Offene Posten " + Account?.ToString(), false);
        }

        private void FormClearOpenItems_Closed(object sender, EventArgs e)
        {
            // The constructor restores this saved view, so it survives a restart of the form.
            Properties.Settings.Default.CurrentView = _controlOpenItemList.CurrentView;
            Properties.Settings.Default.Save();
        }

        private void FormClearOpenItems_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing runs before Closed, so the list's running work is cancelled before the
            // view is saved.
            _controlOpenItemList.Cancel();
        }
    }
}
