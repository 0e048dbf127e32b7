/*
 * After a booking, this pipe offers a dialog for editing payment instructions on the open-item
 * accounts of an accounting circle. Handle decides whether the pipe applies: it needs the access
 * right, the client's setting that enables the dialog, a circle that is neither a draft nor a
 * cancellation, and at least one open item whose main account has a contact. Pipe loads balances
 * keyed by open item and mandate, builds one view-model row per consolidated link, and shows the
 * form. After OK, it compares each row with its existing unexecuted instruction and saves all new
 * and deleted instructions in one call, so an edit becomes a delete plus a create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using MelnoFen.Kernel.Attributes;
using BellaZo.Connectors.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.EditInstructionsPipe {
    /// <summary>
    /// The access key here is the same string that Handle passes to PluginAuth.Access, so a change
    /// to one must be made to both.
    /// </summary>
    [AuthorizationItem(typeof(Properties.Resources), "AccessCaption", "AccessDescription", "payment/2_allocate/launch_after_booking")]
    public sealed class PluginEditInstructionsPipe : PluginBookPipe {
        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginContactFacade PluginContactFacade { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        /// <summary>
        /// Checks run in order and the first failing one returns false; the contact lookups run
        /// last.
        /// </summary>
        public override bool Handle(AccountingCircle accountingCircle) {
            Condition.ArgumentIsNotNull( accountingCircle, nameof(accountingCircle) );
            if (PluginAuth.Access( "payment/2_allocate/launch_after_booking" ) == false) {
                return false;
            }
            // A client without a payment setting yields false here, as does a setting whose flag
            // is off.
            if (ShowDialogInstructionAfterBooking(accountingCircle.MandatoryClient) == false) {
                return false;
            }
            if (accountingCircle.IsDraft()) {
                return false;
            }
            if (accountingCircle.IsCancelation) {
                return false;
            }
            // Distinct drops an open-item account that GetAccounts returns more than once.
            var openItems = accountingCircle.
                            GetAccounts().
                            OfType<IOpenItemAccount>().
                            Distinct().
                            ToList();
            if (openItems.None()) {
                return false;
            }
            // The query is lazy, so Any stops at the first non-null contact; two open items
            // sharing one main account cause only one GetContact call because of the Distinct on
            // main accounts.
            var contacts = openItems.Select( op => op.MainAccount ).Distinct().Select( a => PluginContactFacade.GetContact( a ) ).Where( c => c != null );
            return contacts.Any();
        }

        public override void Init() {
            Rank = "b_edit_payment_instruction";
        }

        public override void Pipe(AccountingCircle accountingCircle) {
            Condition.ArgumentIsNotNull( accountingCircle, nameof(accountingCircle) );
            var form = new FormEditInstructions();
            // Only unlocked banking accounts of the same mandatory client are offered, and
            // CreateViewModel also takes its default source account from this list.
            var bankingAccounts = PluginModelFacade.GetAvailable<BankingAccount>().Where( ba => ba.Account.MandatoryClient == accountingCircle.MandatoryClient && ba.Account.IsLocked == false ).ToList();
            var balances = GetOpenItemBalances( accountingCircle );
            // With no balances there is nothing to edit, so no dialog is shown.
            if (balances.None()) {
                return;
            }
            // When the client has no payment setting, the consolidator receives null mandates.
            var consolidator = new OpenItemMandateConsolidator( GetPaymentSetting( accountingCircle.MandatoryClient )?.Mandates );
            // Single throws if a consolidated link has no balance entry with the same open item
            // and mandate, or more than one. The existing instruction is the last unexecuted one
            // for the open item. The mandate is the second account of a balance that spans several
            // accounts. Rows without a contact or with a zero amount are dropped.
            var models = (from link in consolidator.Consolidate( accountingCircle )
                          let openItem = link.OpenItemAccount
                          let mainAccount = openItem.MainAccount
                          let contact = PluginContactFacade.GetContact( mainAccount )
                          let balance = balances.Single( item => item.Key.OpenItemAccount == link.OpenItemAccount && item.Key.Mandate == link.Mandate ).Value
                          let instruction = PluginModelFacade.GetAvailable<Instruction>().LastOrDefault( i => i.Executed == false && i.OpenItem == openItem )
                          let mandate = balance.Accounts.AreMultiple() ? (IInternalAccount)balance.Accounts[1] : null
                          where contact != null
                          where balance.Amount != decimal.Zero
                          select new {
                              openItem,
                              mandate,
                              instruction,
                              viewModel = CreateViewModel(
                                  accountingCircle.DefaultAccountingUnit,
                                  openItem,
                                  balance.Amount,
                                  instruction,
                                  bankingAccounts.ToArray(),
                                  contact )
                          } ).ToList();
            if (models.None()) {
                return;
            }
            var viewModel = new ViewModelInstructions();
            foreach (var model in models) {
                viewModel.Instructions.Add( model.viewModel );
            }
            form.ViewModel = viewModel;
            // Any result other than OK leaves all instructions unchanged.
            if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
                return;
            }
            // For all instructions in form.ViewModel.Instructions (must be merged with models) which have changes, save instruction.
            var instructionsNew = new List<Instruction>();
            var instructionsDelete = new List<Instruction>();
            // Decision per row: allocated without an instruction creates one, unallocated with an
            // instruction deletes it, and allocated with a changed instruction replaces it.
            // Unallocated without an instruction, or allocated and unchanged, does nothing.
            foreach (var model in models) {
                if (model.viewModel.Allocated && model.instruction is null) {
                    // Allocated was changed to true. We must create a new instruction, because none exists
                    var instruction = CreateInstruction( model.openItem, model.viewModel, model.mandate );
                    instructionsNew.Add( instruction );
                } else if (model.viewModel.Allocated == false && model.instruction != null) {
                    // Allocated was changed to false. We must delete existing instruction.
                    instructionsDelete.Add( model.instruction );
                } else if (model.viewModel.Allocated && model.instruction != null && IsAnyChange( model.instruction, model.viewModel )) {
                    // Some values were changed and not Allocated property. We must delete existing instruction and create a new one.
                    instructionsDelete.Add( model.instruction );
                    var instruction = CreateInstruction( model.openItem, model.viewModel, model.mandate );
                    instructionsNew.Add( instruction );
                }
            }
            // New and deleted instructions go to the model facade together in one call.
            PluginModelFacade.SaveAndDelete( instructionsNew, instructionsDelete );
        }

        private static Instruction CreateInstruction(IOpenItemAccount openItem, ViewModelInstruction vm, IInternalAccount mandate) {
            // Each new instruction gets a fresh id from UtilSubsembly.CreateDtaUid and starts as
            // not executed. Its source is the account behind the selected client bank contact.
            return new Instruction( openItem, mandate, vm.Date, vm.ClearingSigned, vm.PayingSigned, vm.CorrespondentBankContact, vm.ClientBankContact.Account, UtilSubsembly.CreateDtaUid(), false );
        }

        /// <summary>
        /// Without an instruction, the row starts from the default banking account, else the first
        /// one, else null when the list is empty. With an instruction, the instruction's source
        /// account must be among the offered banking accounts, otherwise First throws.
        /// </summary>
        private static ViewModelInstruction CreateViewModel(IAccountingUnit accountingUnit, IOpenItemAccount openItem, decimal subtotal, Instruction instruction, BankingAccount[] bankingAccounts, Contact contact) {
            var viewModel = new ViewModelInstruction{ AccountingUnit = accountingUnit };
            if (instruction.IsNull()) {
                var bankingAccount = bankingAccounts.FirstOrDefault( ba => ba.IsDefault ) ?? bankingAccounts.FirstOrDefault();
                viewModel.Initialize( openItem, subtotal, bankingAccount );
            } else {
                var bankingAccount = bankingAccounts.First( ba => ba.Account == instruction.Source );
                viewModel.Initialize( instruction, subtotal, bankingAccount );
            }
            viewModel.ClientBankContacts.AddRange( bankingAccounts );
            // The correspondent choices are the contact's bank contacts, so contact must not be
            // null; the where clause in Pipe ensures that.
            viewModel.CorrespondentBankContacts.AddRange( contact.BankContacts );
            return viewModel;
        }

        /// <summary>
        /// Open-item accounts are grouped by Type, and each group becomes one query parameter. The
        /// mandates filter is added only to a group whose type has the same Main as the mandates.
        /// Each balance is keyed by its first account as the open item and, when it has several
        /// accounts, its second account as the mandate. ToDictionary throws if two balances produce
        /// the same key.
        /// </summary>
        private Dictionary<LinkOpenItemMandate, SimpleBalance> GetOpenItemBalances(AccountingCircle accountingCircle) {
            // fetch balances from mandate balances and open item related to accountingCircle
            var paymentSetting = PluginModelFacade.GetAvailable<PaymentSetting>().Where( s => s.MandatoryClient == accountingCircle.MandatoryClient ).Recent();
            var mandates = paymentSetting?.Mandates;
            var bdp = new List<QueryByDateParameter>();
            foreach (var group in accountingCircle.GetAccounts().OfType<IOpenItemAccount>().GroupBy( op => op.Type )) {
                var bdpGroup = new QueryByDateParameter( accountingCircle.MandatoryClient );
                bdpGroup.Add( new AccountFilter( group ) );
                if (mandates is null == false && mandates.Main == group.Key.Main) {
                    bdpGroup.Add( new AccountFilter( mandates, true ) );
                }
                bdp.Add( bdpGroup );
            }
            return PluginTransactionDataFacade.GetSimpleBalances( bdp.ToArray() ).ToDictionary( b => new LinkOpenItemMandate( (IOpenItemAccount)b.Account, (b.Accounts.AreMultiple() ? b.Accounts[1] : null) as IInternalAccount ), b => b );
        }

        private PaymentSetting GetPaymentSetting(IMandatoryClient mandatoryClient) {
            return PluginModelFacade.GetAvailable<PaymentSetting>().Where( s => s.MandatoryClient == mandatoryClient ).Recent();
        }

        private static bool IsAnyChange(Instruction source, ViewModelInstruction vm) {
            // Any one of six differing values counts as a change. The IBAN is read from Target,
            // while the BIC is compared with TargetBic.
            return vm.Date != source.Date || vm.ClearingSigned != source.Clearing || vm.PayingSigned != source.Paying || vm.CorrespondentBankContact.Iban != source.Target.Iban || vm.CorrespondentBankContact.Bic != source.TargetBic || vm.ClientBankContact.Account != source.Source;
        }

        private bool ShowDialogInstructionAfterBooking(IMandatoryClient mandatoryClient) {
            var paymentSetting = GetPaymentSetting( mandatoryClient );
            // Comparing with true turns a null setting into false.
            return paymentSetting?.DialogInstructionAfterBooking == true;
        }
    }
}
