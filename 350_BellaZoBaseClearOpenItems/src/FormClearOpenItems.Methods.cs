/*
 * Fills the form with data and derives its state. The AddRange overloads load clients, assessments
 * and balances, and Clear resets the list. UpdateButton is the central routine: it sets the Status
 * text and enables the execute and book buttons, and it runs after every load, clear or list
 * change. The _containsMultipleBalances flag, set by AddRange and Clear, decides whether booking
 * is considered at all. The OnDemand methods only raise events, leaving the actual work to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.ClearOpenItems
{
    partial class FormClearOpenItems
    {
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            IMandatoryClient[] clients = mandatoryClients?.ToArray();

            _controlNavigator.Clear();
            _controlNavigator.Add(clients);
            // The client selector and its row are shown only when there is more than one client;
            // 24 is the row height passed for the visible case.
            _controlNavigator.ShowMandatoryClient = clients.AreMultiple();

            _tableLayoutPanel.SetRowVisible(_controlNavigator, clients.AreMultiple(), 24);
        }

        public void AddRange(IEnumerable<Assessment> assessments)
        {
            _comboBoxAssessment.Add(assessments);
            // The assessment label's row is hidden when there is at most one assessment to choose
            // from.
            _tableLayoutPanel.SetRowVisible(_labelAssessment, assessments.AreMultiple(), 24);
        }

        public void AddRange(IEnumerable<SimpleBalance> balances)
        {
            // A null sequence throws here, before any state changes.
            Condition.ArgumentIsNotNull(balances, nameof(balances));

            // Materialised once, so the source is not enumerated again by the later Any and
            // AreMultiple calls.
            _balances = balances.ToList();

            _controlOpenItemList.Set(_balances);
            // Booking requires more than one loaded balance; a single balance leaves the book
            // button disabled in UpdateButton.
            _containsMultipleBalances = _balances.AreMultiple();

            _buttonExport.Enabled = _balances.Any();
            _buttonPrint.Enabled = _balances.Any();

            UpdateButton();
        }

        public void Clear()
        {
            // Reset before UpdateButton so the book button ends up disabled.
            _containsMultipleBalances = false;

            _controlOpenItemList.Clear();
            _buttonExport.Enabled = false;
            _buttonPrint.Enabled = false;

            UpdateButton();
        }

        public List<SimpleBalance> GetSelected()
        {
            return _controlOpenItemList.GetSelected();
        }

        public void Select(params IOpenItemAccount[] openItems)
        {
            // Replaces the current selection instead of adding to it.
            _controlOpenItemList.UnSelectAllOpenItems();
            _controlOpenItemList.Select(openItems);
        }

        private void OnDemandBook()
        {
            DemandBook?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandSubtotals()
        {
            DemandSubtotals?.Invoke(this, EventArgs.Empty);
        }

        private void OnDemandValidateSelection()
        {
            DemandValidateSelection?.Invoke(this, EventArgs.Empty);
        }

        private void Print()
        {
            // The same title serves as both the document title and the page heading passed below.
            string printTitle = $"{Properties.Resources.Caption}: {_controlNavigator.Account.ToStringRpic()}";

            _controlOpenItemList.Print(printTitle, printTitle, $"{DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}");
        }

        private void UpdateButton()
        {
            // The first block decides the execute button. When multiple balances are loaded, the
            // second block sets Status again, so its message wins.
            if (_controlNavigator.Account == null)
            {
                Status = Properties.Resources.StatusSelectAccount;
                _buttonExecute.Enabled = false;
            }
            else if (((IMainAccount)_controlNavigator.Account).GetAvailableOpenItems().None())
            {
                Status = Properties.Resources.StatusNoOpenItems;
                _buttonExecute.Enabled = false;
            }
            else
            {
                Status = Properties.Resources.StatusReadyExecute;
                _buttonExecute.Enabled = true;
            }

            if (!_containsMultipleBalances)
            {
                _buttonBook.Enabled = false;
            }
            else
            {
                // At least two open items must be selected to book; zero or one selected gives
                // StatusSelectOpenItems.
                if (!_controlOpenItemList.GetSelected().AreMultiple())
                {
                    Status = Properties.Resources.StatusSelectOpenItems;
                    _buttonBook.Enabled = false;
                }
                else if (Account.IsLocked)
                {
                    Status = string.Format(Lib.Properties.Resources.StatusAccountIsLocked, Account.ToString());
                    _buttonBook.Enabled = false;
                }
                else if (_controlOpenItemList.GetSelected().Any(a => a.Account.IsLocked))
                {
                    IAccount account = _controlOpenItemList.GetSelected().First(a => a.Account.IsLocked).Account;

                    Status = string.Format(Lib.Properties.Resources.StatusOpenItemIsLocked, account.ToString());
                    _buttonBook.Enabled = false;
                }
                else if (_controlOpenItemList.AmountSelected != 0M)
                {
                    Status = Properties.Resources.StatusNotZero;
                    _buttonBook.Enabled = true;
                }
                else
                {
                    Status = Properties.Resources.StatusReady;
                    _buttonBook.Enabled = true;
                }
            }
        }

        private void UpdateDetails(OpenItemView currentView)
        {
            Details = currentView.ToDisplayName();
        }

        private void UpdateInternalAccountTypes()
        {
            // With no account type, an empty sequence is passed so the list gets no SEPA mandate
            // columns.
            _controlOpenItemList.UpdateDynamicColumnsSepaMandate(_controlNavigator.AccountType?.GetSet()
                .OfType<IInternalAccountType>() ?? Enumerable.Empty<IInternalAccountType>());
        }
    }
}
