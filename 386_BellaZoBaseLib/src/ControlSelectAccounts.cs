using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Base.Lib
{
    public partial class ControlSelectAccounts : ControlStandard
    {
        public ControlSelectAccounts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grad der Konten (Einfach- bzw. Doppelkonten).
        /// </summary>
        [DefaultValue(AccountDegree.Undefined)]
        public AccountDegree AccountDegree
        {
            set { _controlNavigator.AccountDegree = value; }
            get { return _controlNavigator.AccountDegree; }
        }

        /// <summary>
        /// Set or get the account type.
        /// </summary>
        public IAccountType AccountType
        {
            set => _controlNavigator.AccountType = value;
            get => _controlNavigator.AccountType;
        }

        public IMandatoryClient MandatoryClient
        {
            set => _controlNavigator.MandatoryClient = value;
            get => _controlNavigator.MandatoryClient;
        }

        /// <summary>
        /// Makes the panel to select the account degree visible or hides it.
        /// </summary>
        public bool VisibleAccountDegree
        {
            set
            {
                _controlNavigator.ShowAccountDegree = value;
                // Row 1 of the table holds the account degree picker; 24 matches the absolute row
                // height set in the designer.
                _tableLayoutPanel.SetRowVisible(1, value, 24);
            }
            get { return _controlNavigator.ShowAccountDegree; }
        }

        /// <summary>
        /// Makes the panel to select mandatory clients visible or hides it.
        /// </summary>
        public bool VisibleMandatoryClient
        {
            set
            {
                _controlNavigator.ShowMandatoryClient = value;
                // Row 0 of the table holds the mandatory client picker, with the same 24 pixel row
                // height.
                _tableLayoutPanel.SetRowVisible(0, value, 24);
            }
            get { return _controlNavigator.ShowMandatoryClient; }
        }

        private void _buttonAdd_Click(object sender, EventArgs e)
        {
            Add();
            UpdateButtonsRemoveAdd();
        }

        private void _buttonRemove_Click(object sender, EventArgs e)
        {
            Remove();
            UpdateButtonsRemoveAdd();
        }

        private void _controlList_Changed(object sender, EventArgs e)
        {
            UpdateButtonsRemoveAdd();
            SyncSelectionToNavigator();
        }

        private void _controlNavigator_AccountChanged(object sender, EventArgs e)
        {
            UpdateButtonsRemoveAdd();
            SyncSelectionToList();
        }

        /// <summary>
        /// Add mandatory clients.
        /// </summary>
        /// <param name="mandatoryClients"></param>
        public void AddRange(IEnumerable<IMandatoryClient> mandatoryClients)
        {
            _controlNavigator.Add(mandatoryClients);
        }

        /// <summary>
        /// Fügt die mit <paramref name="accounts"/> gegebenen Konten der Liste der Konten hinzu.
        /// Sollte ein Konto bereits in der aufgelisteten vorhanden sein, wird es nicht hinzugefügt.
        /// </summary>
        /// <param name="accounts"></param>
        public void AddRange(IEnumerable<IAccount> accounts)
        {
            _controlList.AddRange(accounts);
        }

        /// <summary>
        /// Entfernt  alle Konten aus der Listenansicht und leert den Navigator.
        /// </summary>
        public void Clear()
        {
            _controlNavigator.Clear();
            _controlList.Clear();
        }

        /// <summary>
        /// Returns all accounts in the list.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IAccount> GetAccounts()
        {
            // Throws InvalidCastException if the list holds a value that is not an IAccount.
            return _controlList.GetValues().Cast<IAccount>();
        }
        /// <summary>
        /// Setzt das Prädikat, mit dem der Navigator die wählbaren Konten filtert.
        /// </summary>
        public void SetPredicate(Predicate<IMainAccount> p)
        {
            // Each account is cast to IMainAccount before the predicate runs, so an account of any
            // other kind makes filtering throw InvalidCastException.
            _controlNavigator.PredicateAccount = new Predicate<IAccount>((a) => p((IMainAccount)a));
        }

        /// <summary>
        /// Fügt das selektierte Konto der Liste der Konten hinzu.
        /// </summary>
        private void Add()
        {
            // The add button is enabled only for a non-null account that is not listed yet, so
            // this does not add duplicates from the button.
            _controlList.Add(_controlNavigator.Account);
            OnChanged();
        }

        /// <summary>
        /// Remove list of selected accounts from list.
        /// </summary>
        private void Remove()
        {
            // The selection is copied to a list first, so removing entries cannot disturb the
            // sequence being enumerated.
            foreach (var item in _controlList.GetSelected().ToList())
                _controlList.Remove(item);
            OnChanged();
        }

        private void SyncSelectionToNavigator()
        {
            // With nothing selected in the list, the navigator keeps its current account.
            if (_controlList.Selected != null)
                _controlNavigator.Account = (IAccount)_controlList.Selected;
        }

        private void SyncSelectionToList()
        {
            // The list is only selected when it already holds the navigator's account, so picking
            // an unlisted account leaves the list selection as it is.
            if(_controlNavigator.Account != null && _controlList.Contains(_controlNavigator.Account))
                _controlList.Selected = _controlNavigator.Account;
        }

        /// <summary>
        /// Hält die Steueung der Enabled-Eigenschaft der Button zum Entfernen und Hinzufügen von
        /// Konten an.
        /// </summary>
        private void UpdateButtonsRemoveAdd()
        {
            // Add and remove are never enabled together: add needs an account that is not yet
            // listed, remove needs one that is, and with no account both stay disabled.
            _buttonAdd.Enabled = _controlNavigator.Account != null && !_controlList.Contains(_controlNavigator.Account);
            _buttonRemove.Enabled = _controlNavigator.Account != null && _controlList.Contains(_controlNavigator.Account);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
