/*
 * Plug-in for main accounts that adds, edits and removes banking information, fetching and
 * persisting all data through the injected PluginModelFacade. Two context functions, AddBanking
 * and RemoveBanking, are gated by CanAddBanking and CanRemoveBanking; adding runs a dialog,
 * removing asks for confirmation. Handle limits the embedded control to accounts that already have
 * banking information. For that control, PrepareControl wires view-model events, FillControl loads
 * contacts and records, IsModified and IsSavable report the view model's state, and Save persists
 * it. Both the dialog and the control end in the private Save(vm), which saves the new record,
 * deletes older copies of the account and un-defaults the client's previous default.
 */
using System.Linq;
using System.Windows.Forms;

using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

using MelnoFen.Kernel.Attributes;

using BellaZo.Payment.ManageBankingAccounts.Properties;


namespace BellaZo.Payment.ManageBankingAccounts
{
    /// <summary>
    /// Plug-in to manage banking account of the main account.
    /// Note that it has a PluginModelFacade for delegated fetching and persisting of data!
    /// </summary>
    [ContextFunction(typeof(IMainAccount),
        Caption = nameof(Resources.CaptionAddBanking),
        Category = ContextFunctionCategory.Miscellaneous,
        Execute = nameof(AddBanking),
        CanExecute = nameof(CanAddBanking),
        Resources = typeof(Resources))]
    [ContextFunction(typeof(IMainAccount),
        Caption = nameof(Resources.CaptionRemoveBanking),
        Category = ContextFunctionCategory.Miscellaneous,
        Execute = nameof(RemoveBanking),
        CanExecute = nameof(CanRemoveBanking),
        Resources = typeof(Resources))]
    public sealed class PluginManageBankingAccount
        : TemplatePluginControlContext<IMainAccount, ControlBankingAccount>, IPluginManagementControl
    {
        ///<summary>Constructor.</summary>
        public PluginManageBankingAccount()
        {
            Caption = Resources.Caption;
            Rank = 9;
            // The same help topic is applied to the add dialog in AddBanking.
            HelpTopic = "402.html";
        }

        /// <summary>
        /// Gets or sets the model facade used by this Plug-in.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Adds new banking information to given account.
        /// </summary>
        /// <param name="account">The account to add new banking information to.</param>
        /// <returns>Given account if banking information was added, <c>null</c> otherwise.</returns>
        public IMainAccount AddBanking(IMainAccount account)
        {
            var form = new FormAddBankingAccount();
            PluginHelpFile.ApplyHelp(form, "402.html");

            var vm = form.ViewModel;
            vm.Account = account;
            // Only FinTS contacts of the account's own mandatory client are offered.
            vm.FinContacts.AddRange(PluginModelFacade.GetAvailable<IBankingContact>().OfType<BankingContactFinTs>()
                .Where(c => c.MandatoryClient == account.MandatoryClient));
            vm.AddKnownSepaDataFormatsSetDefault("3.0");
            // These handlers persist contact changes as soon as the view model raises them, so
            // they stay saved even if the dialog is later cancelled.
            vm.DemandCreateBankingContact += vm_DemandCreateBankingContact;
            vm.DemandDeleteBankingContact += vm_DemandDeleteBankingContact;
            vm.DemandUpdateBankingContact += vm_DemandUpdateBankingContact;
            // Any result other than OK saves nothing and returns null.
            if (form.ShowDialog() == DialogResult.OK)
            {
                Save(vm);
                return account;
            }
            return null;
        }
        public bool CanAddBanking(IMainAccount account)
        {
            // The type check runs only for accounts that have no banking record yet.
            return !IsBankingAccount(account) && account.Type.GetSet().IsSingle();
        }
        public bool CanRemoveBanking(IMainAccount account)
        {
            // Removal needs a banking record and no transmitted instruction whose source is this
            // account.
            return IsBankingAccount(account) && HasNoneTransmittedInstruction(account);
        }
        /// <summary>
        /// Removes banking information from given account.
        /// </summary>
        /// <param name="account">The account to remove the banking information from.</param>
        /// <returns>Given account, if banking information was removed, <c>null</c> otherwise.</returns>
        public IMainAccount RemoveBanking(IMainAccount account)
        {
            // Every record pointing to the account is gathered, so no copy is left behind by the
            // delete.
            var all = PluginModelFacade.GetAvailable<BankingAccount>()
                .Where(a => a.Account == account)
                .ToList();

            // Relies on at least one record existing, as CanRemoveBanking checks, since First()
            // throws on an empty list; the question defaults to No.
            if (MessageBox.Show(string.Format(Resources.QuestionTextRemoveBankingInformation, account, all.First()),
                Resources.QuestionCaptionRemoveBankingInformation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                PluginModelFacade.Delete(all.ToArray());
                return account;
            }
            return null;
        }
        /// <inheritdoc />
        protected override void FillControl()
        {
            var vm = BaseControl.ViewModel;
            // Clearing before refilling keeps repeated fills from accumulating contacts of earlier
            // accounts.
            vm.FinContacts.Clear();
            vm.FinContacts.AddRange(PluginModelFacade.GetAvailable<IBankingContact>().OfType<BankingContactFinTs>()
                .Where(c => c.MandatoryClient == Current.MandatoryClient).ToList());
            vm.Account = Current;

            // Loads banking accounts into the facade before the GetAvailable reads below.
            PluginModelFacade.Load<BankingAccount>();
            // The view model receives the FinTS records of all accounts, not just the current one.
            vm.Set(PluginModelFacade.GetAvailable<BankingAccount>().OfType<BankingAccountFinTs>().ToArray());
            // Reset to null first so the next assignment is a change even when the same record is
            // picked again.
            vm.BankingAccount = null;
            // LastOrDefault takes the latest of possibly several copies of this account.
            vm.BankingAccount = PluginModelFacade.GetAvailable<BankingAccount>().Where(a => a.Account == Current).LastOrDefault();
        }
        /// <inheritdoc />
        protected override bool Handle(IMainAccount account)
        {
            return IsBankingAccount(account);
        }
        /// <inheritdoc />
        protected override bool IsModified()
        {
            return BaseControl.ViewModel.IsModified;
        }
        /// <inheritdoc />
        protected override bool IsSavable()
        {
            return BaseControl.ViewModel.IsComplete;
        }
        /// <inheritdoc />
        protected override void PrepareControl()
        {
            var vm = BaseControl.ViewModel;
            // Only the embedded control listens to PropertyChanged; the dialog in AddBanking
            // subscribes to the contact events alone.
            vm.PropertyChanged += vm_PropertyChanged;
            vm.DemandCreateBankingContact += vm_DemandCreateBankingContact;
            vm.DemandDeleteBankingContact += vm_DemandDeleteBankingContact;
            vm.DemandUpdateBankingContact += vm_DemandUpdateBankingContact;
        }
        /// <inheritdoc />
        protected override void Save()
        {
            Save(BaseControl.ViewModel);
        }
        private bool HasNoneTransmittedInstruction(IMainAccount account)
        {
            return PluginModelFacade.Select<Instruction>().None(i => i.Source == account && i.Transmitted);
        }
        private bool IsBankingAccount(IMainAccount account)
        {
            return PluginModelFacade.GetAvailable<BankingAccount>().Any(a => a.Account == account);
        }
        private void Save(ViewModelManageBankingAccount vm)
        {
            var saves = new System.Collections.Generic.List<BankingAccount>();
            var deletes = new System.Collections.Generic.List<BankingAccount>();

            // The client used below comes from Current, the plug-in's current account, not from
            // the account passed to AddBanking; if Current is null, default clearing is skipped
            // and only copies of this account are replaced.
            var current = vm.CreateBankingAccount();

            // When the new entry is default, the client's previous default is cleared; older
            // copies of the same account are always replaced.
            if (current.IsDefault && Current != null)
            {
                // reset the previous default banking information of the same mandatory client
                var prev = PluginModelFacade.GetAvailable<BankingAccount>()
                    .Where(ba => ba.Account.MandatoryClient == Current.MandatoryClient)
                    .Default();

                // Example: client X has account A as default and B is now marked default; A's
                // record is deleted and re-saved with IsDefault false. A default on the same
                // account is handled by the copy deletion below instead.
                if (prev != null && prev != vm.BankingAccount && prev.Account != current.Account)
                {
                    deletes.Add(prev);

                    // A fresh view model, loaded with the same client's FinTS contacts, rebuilds
                    // the previous record so only its default flag changes.
                    var vmPrev = new ViewModelManageBankingAccount();
                    vmPrev.FinContacts.AddRange(PluginModelFacade.GetAvailable<IBankingContact>().OfType<BankingContactFinTs>()
                        .Where(c => c.MandatoryClient == Current.MandatoryClient).ToList());
                    vmPrev.Account = prev.Account;
                    vmPrev.BankingAccount = prev;
                    vmPrev.IsDefault = false;
                    saves.Add(vmPrev.CreateBankingAccount());
                }
            }
            {
                // delete also other banking information copies of given account
                deletes.AddRange(PluginModelFacade.GetAvailable<BankingAccount>().Where(ba => ba.Account == current.Account));
                // Distinct keeps each record only once in the delete list.
                deletes = deletes.Distinct().ToList();
            }
            // The new record is added last, after any replacement of the previous default.
            saves.Add(current);
            // All saves and deletes go to the facade in one call.
            PluginModelFacade.SaveAndDelete(saves, deletes);
        }
        private void vm_DemandCreateBankingContact(object sender, TypedEventArgs<IBankingContact> args)
        {
            PluginModelFacade.Save(args.Argument);              // save base in order to create relation for ...
            PluginModelFacade.Save(args.Argument.Current);      // save data with ID of base
        }
        /// <summary>
        /// The delete is persisted at once, independent of the control's Save.
        /// </summary>
        private void vm_DemandDeleteBankingContact(object sender, TypedEventArgs<IBankingContact> args)
        {
            PluginModelFacade.Delete(args.Argument);
        }
        private void vm_DemandUpdateBankingContact(object sender, TypedEventArgs<BankingContactData> e)
        {
            PluginModelFacade.Save(e.Argument);
        }
        private void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // These two properties feed IsModified() and IsSavable(), so only their changes
                // raise OnChanged; other properties are ignored.
                case nameof(BaseControl.ViewModel.IsModified):
                case nameof(BaseControl.ViewModel.IsComplete):
                    OnChanged();
                    break;
            }
        }
    }
}
