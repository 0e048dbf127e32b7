/*
 * Edits one banking account for a WPF form, either a FinTS account or a DTA account with a SEPA
 * data format. Choosing a FinTS contact in FinContacts refills FinAccounts with that contact's
 * supported accounts. Assigning BankingAccount runs Reset, which copies the account's values into
 * the form. Any property change, any selection change in the three collection views and any change
 * in the DTA contact view model recompute IsModified and IsComplete. Creating, editing, importing,
 * syncing and deleting FinTS contacts run dialogs here, and the Demand events pass the resulting
 * changes on to their handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Windows.Forms;
using System.Xml;

using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

using Subsembly.FinTS;
using Subsembly.FinTS.Forms;

using IBankingContact = BellaZo.Payment.Lib.IBankingContact;

namespace BellaZo.Payment.ManageBankingAccounts
{
    public sealed class ViewModelManageBankingAccount : TemplateModel
    {
        #region Fields (9)

        /// <summary>
        /// DTA bank details are edited in this nested view model; its PropertyChanged feeds the
        /// same modified and complete checks as this class.
        /// </summary>
        private readonly ViewModelBankContact _vmDtaBankContact;
        /// <summary>
        /// Accounts passed in through Set; only UpdateCanDelete reads them, to keep a contact from
        /// being deleted while an account still uses it.
        /// </summary>
        private readonly List<BankingAccountFinTs> _bankingAccountsFinTs = new List<BankingAccountFinTs>();
        private readonly ObservableCollection<BankingContactFinTs> _finContacts = new ObservableCollection<BankingContactFinTs>();
        private BankingAccount _bankingAccount;
        private bool _canDelete;
        private bool _isComplete;
        private bool _isModified;
        private bool _isReadOnly;
        /// <summary>
        /// Starts as FinTs, which is also what GetBankingType returns for a null account, so a new
        /// account opens as FinTS.
        /// </summary>
        private BankingType _bankingType = BankingType.FinTs;

        #endregion

        #region Constructors (1)

        public ViewModelManageBankingAccount()
        {
            // Selection is tracked through each collection's default view, which is the view bound
            // lists share, so a selection made in the UI raises these handlers.
            CollectionViewSource.GetDefaultView(_finContacts).CurrentChanged += FinContacts_CurrentChanged;
            CollectionViewSource.GetDefaultView(FinAccounts).CurrentChanged += FinAccounts_CurrentChanged;
            CollectionViewSource.GetDefaultView(SepaDataFormats).CurrentChanged += SepaDataFormats_CurrentChanged;

            _vmDtaBankContact = new ViewModelBankContact {IsReadOnly = false};
            _vmDtaBankContact.PropertyChanged += _vmDtaBankContact_PropertyChanged; ;

            // The DTA contact view model is handed to an AssistantBankContact once, here, at
            // construction.
            new AssistantBankContact().StartAssisting(_vmDtaBankContact);
        }

        #endregion

        #region Events (3)

        public event EventHandler<TypedEventArgs<IBankingContact>> DemandCreateBankingContact;
        public event EventHandler<TypedEventArgs<IBankingContact>> DemandDeleteBankingContact;
        public event EventHandler<TypedEventArgs<BankingContactData>> DemandUpdateBankingContact;

        #endregion

        #region Properties (14)

        public BankingAccount BankingAccount
        {
            get { return _bankingAccount; }
            set
            {
                if (_bankingAccount == value) return;
                _bankingAccount = value;
                OnPropertyChanged(nameof(BankingAccount));
            }
        }

        public BankingType BankingType
        {
            get { return _bankingType; }
            set
            {
                if (_bankingType == value) return;
                _bankingType = value;
                OnPropertyChanged(nameof(BankingType));
            }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set
            {
                if (_canDelete == value) return;
                _canDelete = value;
                OnPropertyChanged(nameof(CanDelete));
            }
        }

        /// <summary>
        /// True only while a FinTS contact is selected, as set by UpdateCanDoAction.
        /// </summary>
        public bool CanDoAction { get => Get(() => CanDoAction); set => Set(value, () => CanDoAction); }

        public ViewModelBankContact DtaBankContact
        {
            get { return _vmDtaBankContact; }
        }

        public ObservableCollection<BankContactFinTs> FinAccounts { get; } = new ObservableCollection<BankContactFinTs>();

        public ObservableCollection<BankingContactFinTs> FinContacts
        {
            get { return _finContacts; }
        }

        public bool IsComplete
        {
            get { return _isComplete; }
            private set
            {
                if (_isComplete == value) return;
                _isComplete = value;
                OnPropertyChanged(nameof(IsComplete));
            }
        }

        public bool IsDefault { get => Get(() => IsDefault); set => Set(value, () => IsDefault); }

        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                if (_isModified == value) return;
                _isModified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value) return;
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public bool PersistentBooking { get => Get(() => PersistentBooking); set => Set(value, () => PersistentBooking); }

        public SepaDataFormatWrapper SepaDataFormat { get => Get(() => SepaDataFormat); set => Set(value, () => SepaDataFormat); }

        public ObservableCollection<SepaDataFormatWrapper> SepaDataFormats { get; } = new ObservableCollection<SepaDataFormatWrapper>();

        #endregion

        #region Methods (34)

        /// <summary>
        /// Account.MandatoryClient is read when contacts are added or imported, so Account must be
        /// set before those calls.
        /// </summary>
        public IMainAccount Account { get => Get(() => Account); set => Set(value, () => Account); }

        // Public Methods (10) 

        public void AddFinContact()
        {
            // A null result from NewContact creates nothing and raises no event.
            var finContact = new FinAdmin(new FinContactFolder(), UtilSubsembly.GetBanksFile()).NewContact(null);
            if (finContact != null)
            {
                var bankingContact = new BankingContactFinTs(Account.MandatoryClient);
                var bankingContactData = new BankingContactFinTsData(bankingContact, finContact);
                bankingContact.Add(bankingContactData);

                FinContacts.Add(bankingContact);
                // The contact is added to FinContacts before DemandCreateBankingContact is raised,
                // so handlers already find it in the list.
                OnDemandCreateBankingContact(new TypedEventArgs<IBankingContact>(bankingContact));
            }
        }

        public void AddKnownSepaDataFormatsSetDefault(string version)
        {
            // The new wrapper is the exact instance placed in the list, so it gets selected if
            // version is one of the four known ones; for any other version no format is selected.
            SepaDataFormat = new SepaDataFormatWrapper(version);
            AddKnownSepaDataFormatsSelectCurrent();
        }

        public BankingAccount CreateBankingAccount()
        {
            // For Dta a SEPA format must be selected, and for FinTs both a contact and an account;
            // IsComplete checks these same conditions. Any other BankingType returns null.
            switch (BankingType)
            {
                case BankingType.Dta:
                    var bankContact = DtaBankContact;
                    return new BankingAccountDta(Account, PersistentBooking, IsDefault, bankContact.Name, bankContact.Owner, bankContact.BankCodeNumber, bankContact.Number, bankContact.Bank, bankContact.Iban, bankContact.Bic, GetSelectedSepaDataFormat().Version);
                case BankingType.FinTs:
                    return new BankingAccountFinTs(Account, PersistentBooking, IsDefault, GetSelectedBankingContactFinTs(), GetSelectedFinAccount().ToData());
                default:
                    return null;
            }
        }

        public void DeleteFinContact()
        {
            // This needs a selected contact; the confirmation dialog defaults to No (Button2).
            var bankingContact = GetSelectedBankingContactFinTs();
            if (System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.QuestionTextDeleteFinTsBankingContact, bankingContact),
                                                     Properties.Resources.QuestionCaptionDeleteFinTsBankingContact,
                                                     MessageBoxButtons.YesNo,
                                                     MessageBoxIcon.Question,
                                                     MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            // The event is raised before the contact leaves the list, so handlers still see it in
            // FinContacts.
            OnDemandDeleteBankingContact(new TypedEventArgs<IBankingContact>(bankingContact));

            _finContacts.Remove(bankingContact);
        }

        public void EditFinContact()
        {
            var bankingContact = GetSelectedBankingContactFinTs();
            var finContact = bankingContact.FinContact;
            // FinAdmin gets a folder that holds only the contact being edited.
            var folder = new FinContactFolder { finContact };
            if (new FinAdmin(folder, UtilSubsembly.GetBanksFile()).EditContact(null, finContact) == DialogResult.OK)
            {
                var bankingContactData = new BankingContactFinTsData(bankingContact, finContact);
                // New data is added to the contact only when the edit dialog returns OK; on any
                // other result nothing is raised.
                bankingContact.Add(bankingContactData);

                OnDemandUpdateBankingContact(new TypedEventArgs<BankingContactData>(bankingContactData));
            }
        }

        public void ExportFinContact()
        {
            var bankingContact = GetSelectedBankingContactFinTs();
            // With no contact selected the method returns without opening a dialog.
            if (bankingContact == null)
            {
                return;
            }

            var dialog = new SaveFileDialog { Filter = "XML-Dateien|*.xml" };

            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // The contact is written as UTF-8 XML to the chosen file.
                var textWriter = new XmlTextWriter(dialog.OpenFile(), Encoding.UTF8);
                bankingContact.FinContact.WriteXmlDocument(textWriter);
                textWriter.Close();

                MessageBox.Show(string.Format(Properties.Resources.MessageTextExportFinContactSuccessful, dialog.FileName),
                                Properties.Resources.MessageCaptionExportFinContact,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                MessageBox.Show(Properties.Resources.MessageTextExportFinContactFailure,
                                Properties.Resources.MessageCaptionExportFinContact,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
        }

        public void ImportFinContact()
        {
            var dialog = new OpenFileDialog { Filter = "XML-Dateien|*.xml" };
            // Cancelling the file dialog still shows a message that the import was aborted.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                MessageBox.Show(Properties.Resources.MessageTextImportFinContactAborted,
                                Properties.Resources.MessageCaptionImportFinContact,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                return;
            }

            var stream = dialog.OpenFile();
            try
            {
                // DTDs are prohibited and no resolver is set, so the file cannot pull in external
                // entities.
                var textReader = new XmlTextReader(stream) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                var bankingContact = new BankingContactFinTs(Account.MandatoryClient);
                var finContact = new FinContact();
                finContact.ReadXmlDocument(textReader);

                var bankingContactData = new BankingContactFinTsData(bankingContact, finContact);
                bankingContact.Add(bankingContactData);
                FinContacts.Add(bankingContact);

                OnDemandCreateBankingContact(new TypedEventArgs<IBankingContact>(bankingContact));
            }
            finally
            {
                // The stream is closed in finally, so it is released even if reading the contact
                // throws.
                stream.Close();
            }
        }

        public void Set([NotEmpty]BankingAccountFinTs[] bankingAccountsFinTs)
        {
            // The stored list is replaced, not merged. CanDelete is recomputed from it at the next
            // selection change in FinContacts.
            Condition.ArgumentIsNotNull(bankingAccountsFinTs, nameof(bankingAccountsFinTs));

            _bankingAccountsFinTs.Clear();
            _bankingAccountsFinTs.AddRange(bankingAccountsFinTs);
        }

        public void SyncFinContact()
        {
            var bankingContact = GetSelectedBankingContactFinTs();
            var finContact = bankingContact.FinContact;
            // The XML snapshot taken before the sync is used to undo it when it fails or leaves
            // the contact unchanged.
            var xmlBefore = finContact.SaveXml();

            FinScriptSyncContact.Execute(null, finContact);
            var xmlAfter = finContact.SaveXml();

            // Example: if the sync finishes but the XML is unchanged, nothing is raised and the
            // snapshot is loaded back, which reverts any state the sync left on the contact.
            if (finContact.IsSynchronised && xmlBefore != xmlAfter)
            {
                var bankingContactData = new BankingContactFinTsData(bankingContact, finContact);
                OnDemandUpdateBankingContact(new TypedEventArgs<BankingContactData>(bankingContactData));
                // The account list is rebuilt because a sync can change which accounts the contact
                // supports.
                UpdateFinAccounts();
            }
            else
            {
                finContact.LoadXml(xmlBefore);
            }
        }
        
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(BankingType):
                    // This rebuilds SepaDataFormats from scratch, so switching the type repeatedly
                    // does not add duplicate entries; the current format is selected again.
                    AddKnownSepaDataFormatsSelectCurrent();
                    break;
                case nameof(BankingAccount):
                    // Reset copies the new account's values into the form; see Reset.
                    Reset();
                    break;
                case nameof(IsReadOnly):
                    // The read-only flag is passed on so the DTA fields lock together with this
                    // form.
                    DtaBankContact.IsReadOnly = IsReadOnly;
                    break;
            }

            // This runs for every change reported here, including IsModified and IsComplete
            // themselves; their setters return early when the value is unchanged, so the recursion
            // stops.
            UpdateIsModified();
            UpdateIsComplete();
        }
        // Private Methods (24) 

        private void _vmDtaBankContact_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change in any DTA field can affect both flags.
            UpdateIsModified();
            UpdateIsComplete();
        }

        private void AddKnownSepaDataFormats()
        {
            // Only these four versions are offered. GetSepaDataFormat reuses the current
            // SepaDataFormat instance when its version matches, so a later
            // MoveCurrentTo(SepaDataFormat) can find it in the list.
            SepaDataFormats.Clear();
            SepaDataFormats.AddRange(
                GetSepaDataFormat("2.9"),
                GetSepaDataFormat("3.0"),
                GetSepaDataFormat("3.1"),
                GetSepaDataFormat("3.3"));
        }

        private void AddKnownSepaDataFormatsSelectCurrent()
        {
            AddKnownSepaDataFormats();
            SelectSepaDataFormat();
        }

        private void FinAccounts_CurrentChanged(object sender, EventArgs e)
        {
            UpdateIsModified();
            UpdateIsComplete();
        }

        private void FinContacts_CurrentChanged(object sender, EventArgs e)
        {
            // A new contact selection refills the FinTS account list, and the account selection
            // changes with it.
            UpdateFinAccounts();
            UpdateIsModified();
            UpdateCanDoAction();
            UpdateCanDelete();
        }

        private static BankingType GetBankingType(BankingAccount bankingAccount)
        {
            // A null account is not BankingAccountDta, so null maps to FinTs.
            return bankingAccount is BankingAccountDta ? BankingType.Dta : BankingType.FinTs;
        }

        private string GetSelectedAccountNumber()
        {
            var collectionView = CollectionViewSource.GetDefaultView(FinAccounts);
            // Returns an empty string when no account is selected, so UpdateIsModified can call
            // TrimStart without a null check.
            return collectionView.CurrentItem == null ? string.Empty : ((BankContactFinTs)collectionView.CurrentItem).Number;
        }

        private BankingContactFinTs GetSelectedBankingContactFinTs()
        {
            return (BankingContactFinTs)CollectionViewSource.GetDefaultView(_finContacts).CurrentItem;
        }

        private BankContactFinTs GetSelectedFinAccount()
        {
            return CollectionViewSource.GetDefaultView(FinAccounts).CurrentItem as BankContactFinTs;
        }

        private SepaDataFormatWrapper GetSelectedSepaDataFormat()
        {
            return (SepaDataFormatWrapper)CollectionViewSource.GetDefaultView(SepaDataFormats).CurrentItem;
        }

        private SepaDataFormatWrapper GetSepaDataFormat(string version)
        {
            // Example: with SepaDataFormat at version "3.0", the "3.0" entry is that same object
            // and the other three are new wrappers. SepaDataFormatWrapper defines no Equals here,
            // so matching is by reference.
            return SepaDataFormat?.Version == version ? SepaDataFormat : new SepaDataFormatWrapper(version);
        }

        private void OnDemandCreateBankingContact(TypedEventArgs<IBankingContact> args)
        {
            DemandCreateBankingContact?.Invoke(this, args);
        }

        private void OnDemandDeleteBankingContact(TypedEventArgs<IBankingContact> args)
        {
            DemandDeleteBankingContact?.Invoke(this, args);
        }

        private void OnDemandUpdateBankingContact(TypedEventArgs<BankingContactData> args)
        {
            DemandUpdateBankingContact?.Invoke(this, args);
        }

        private void Reset()
        {
            // BankingType is set first, so its change handler rebuilds the SEPA formats before the
            // account-specific values below are applied.
            var bankingType = GetBankingType(BankingAccount);
            BankingType = bankingType;

            if (BankingAccount == null)
            {
                // For a null account only the type goes back to FinTs; PersistentBooking,
                // IsDefault and the selections keep their values.
                return;
            }

            PersistentBooking = BankingAccount.PersistentBooking;
            IsDefault = BankingAccount.IsDefault;

            if (bankingType == BankingType.FinTs)
            {
                var bankingAccountFinTs = (BankingAccountFinTs)BankingAccount;

                // The contact is selected first because its CurrentChanged handler refills
                // FinAccounts, and the account can only be selected after that.
                SelectBankingContact(bankingAccountFinTs.Contact);
                SelectFinAccount(bankingAccountFinTs.AccountNumber, bankingAccountFinTs.FinAccountTypeClass, bankingAccountFinTs.Currency);
            }
            else if (bankingType == BankingType.Dta)
            {
                var bankingAccountDta = (BankingAccountDta)BankingAccount;
                DtaBankContact.Name = bankingAccountDta.BankContactName;
                DtaBankContact.Iban = bankingAccountDta.Iban;
                DtaBankContact.Number = bankingAccountDta.AccountNumber;
                DtaBankContact.Owner = bankingAccountDta.Owner;
                DtaBankContact.Bank = bankingAccountDta.Bank;
                DtaBankContact.BankCodeNumber = bankingAccountDta.BankCodeNumber;
                DtaBankContact.Bic = bankingAccountDta.Bic;
                // Fix is called after all fields are copied, and the DTA contact's IsModified is
                // read later by UpdateIsModified.
                DtaBankContact.Fix();

                // The stored version becomes SepaDataFormat, and the rebuilt list reuses this
                // instance so it can be selected.
                SepaDataFormat = new SepaDataFormatWrapper(bankingAccountDta.SepaDataFormat);
                SepaDataFormats.Clear();
                AddKnownSepaDataFormatsSelectCurrent();
            }
        }

        private void SelectBankingContact(IBankingContact bankingContact)
        {
            // If the contact is not in FinContacts, the view ends up with no current item.
            CollectionViewSource.GetDefaultView(_finContacts).MoveCurrentTo(bankingContact);
        }

        private void SelectFinAccount(string accountNumber, FinAcctTypeClass finAcctTypeClass, string currency)
        {
            // Leading zeros are ignored, so "000123" matches "123", and type class and currency
            // must also match. If no entry matches, nothing is selected; if several match,
            // SingleOrDefault throws.
            CollectionViewSource.GetDefaultView(FinAccounts).MoveCurrentTo(
                FinAccounts.SingleOrDefault(
                    fa =>
                    fa.Number.TrimStart('0') == accountNumber.TrimStart('0') &&
                    fa.FinAccountTypeClass == finAcctTypeClass &&
                    fa.Currency == currency));
        }

        private void SelectSepaDataFormat()
        {
            CollectionViewSource.GetDefaultView(SepaDataFormats).MoveCurrentTo(SepaDataFormat);
        }

        private void SepaDataFormats_CurrentChanged(object sender, EventArgs e)
        {
            UpdateIsModified();
            UpdateIsComplete();
        }

        private void UpdateCanDelete()
        {
            var selected = GetSelectedBankingContactFinTs();
            // Example: when contact C is selected and an account passed to Set has C as its
            // Contact, CanDelete is false. With no selection it is also false.
            CanDelete = selected != null && _bankingAccountsFinTs.None(ba => ba.Contact == selected);
        }

        private void UpdateCanDoAction()
        {
            CanDoAction = GetSelectedBankingContactFinTs() != null;
        }
        
        private void UpdateFinAccounts()
        {
            // The current account is read before Clear, because clearing the list drops the view's
            // current item.
            var finAccount = GetSelectedFinAccount();

            FinAccounts.Clear();
            var bankingContact = GetSelectedBankingContactFinTs();
            // An existing non-FinTS account leaves the list empty. With no account, the list is
            // filled whatever the type is.
            if (BankingAccount.IsNotNull() && BankingType != BankingType.FinTs)
            {
                return;
            }

            if (bankingContact != null)
            {
                FinAccounts.AddRange(bankingContact.GetSupportedAccounts());
            }

            // The previous selection takes priority; otherwise the loaded FinTS account's own
            // account is selected if it is in the new list.
            if (finAccount != null)
            {
                SelectFinAccount(finAccount.Number, finAccount.FinAccountTypeClass, finAccount.Currency);
            }
            else if (BankingAccount is BankingAccountFinTs)
            {
                var bankingAccountFinTs = (BankingAccountFinTs)BankingAccount;
                SelectFinAccount(bankingAccountFinTs.AccountNumber, bankingAccountFinTs.FinAccountTypeClass, bankingAccountFinTs.Currency);
            }
        }

        private void UpdateIsComplete()
        {
            // For any other BankingType, IsComplete keeps its current value.
            if (BankingType == BankingType.FinTs)
            {
                IsComplete = GetSelectedBankingContactFinTs() != null && GetSelectedFinAccount() != null;
            }
            else if (BankingType == BankingType.Dta)
            {
                IsComplete = _vmDtaBankContact.IsValid && GetSelectedSepaDataFormat() != null;
            }
        }

        private void UpdateIsModified()
        {
            // An account that has not been assigned yet counts as modified, so a new account
            // always reports IsModified as true.
            if (BankingAccount == null)
            {
                IsModified = true;
                return;
            }

            bool isModified = false;

            isModified |= (BankingAccount.PersistentBooking != PersistentBooking);
            isModified |= (BankingAccount.IsDefault != IsDefault);
            // Switching the type marks the account modified, whatever the other fields hold.
            if (GetBankingType(BankingAccount) != BankingType)
            {
                isModified = true;
            }
            else if (BankingType == BankingType.Dta)
            {
                isModified |= DtaBankContact.IsModified;
                // The comparison is by reference: choosing any entry other than the SepaDataFormat
                // instance counts as a change.
                isModified |= SepaDataFormat != GetSelectedSepaDataFormat();
            }
            else if (BankingType == BankingType.FinTs)
            {
                var bankingAccountFinTs = (BankingAccountFinTs)BankingAccount;
                isModified |= bankingAccountFinTs.Contact != GetSelectedBankingContactFinTs();
                // Example: a stored "00123" and a selected "123" both trim to "123", so they count
                // as unchanged. With no selection the stored number is compared with an empty
                // string.
                isModified |= bankingAccountFinTs.AccountNumber.TrimStart('0') != GetSelectedAccountNumber().TrimStart('0');
                isModified |= bankingAccountFinTs.Currency != GetSelectedFinAccount()?.Currency;
                isModified |= bankingAccountFinTs.FinAccountTypeClass != GetSelectedFinAccount()?.FinAccountTypeClass;
            }

            IsModified = isModified;
        }

        #endregion
    }

    public class SepaDataFormatWrapper
    {
        #region Constructors (1)

        public SepaDataFormatWrapper([NotWhiteSpace]string version)
        {
            // A null, empty or whitespace version is rejected here.
            Condition.ArgumentIs(version, v => !v.IsNullOrWhiteSpace(), nameof(version));

            Version = version;
        }

        #endregion

        #region Properties (2)

        public string Version { get; }

        /// <summary>
        /// A fixed label that does not depend on Version.
        /// </summary>
        public string VersionCaption
        {
            get { return "Version: "; }
        }

        #endregion
    }
}
