/*
 * Lists, edits and unlocks the mandate accounts linked to an account shown in a context. Handle
 * accepts only main-type accounts whose type equals the Main of the mandate type in the payment
 * setting for that account's mandatory client. FillControl then loads the accounts of Current's
 * set that have this mandate type. Save and the unlock function both build an AccountData and pass
 * it to PluginModelFacade.Save. PrepareControl and UnPrepareControl add and remove the same
 * rule-created handler, so new branch rules add their target mandates to the open control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ManageMandates.Properties;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;
using MelnoFen.Kernel.Attributes;
using Resources = BellaZo.Payment.ManageMandates.Properties.Resources;

namespace BellaZo.Payment.ManageMandates
{
    /// <summary>
    /// The attribute names CanExecuteUnlockMandate and ExecuteUnlockMandate as strings, so renaming
    /// either method breaks the unlock entry.
    /// </summary>
    [ContextFunction(
        typeof(IInternalAccount),
        Resources = typeof(Resources),
        Caption = nameof(Resources.CaptionUnlockMandate),
        Category = ContextFunctionCategory.Primary,
        CanExecute = nameof(CanExecuteUnlockMandate),
        Execute = nameof(ExecuteUnlockMandate),
        Rank = "payment-unlock_mandate"
    )]
    public sealed class PluginManageMandates : TemplatePluginControlContext<IAccount, ControlMandates>,
        IPluginManagementControl
    {
        #region Constructors

        public PluginManageMandates()
        {
            Caption = Resources.Caption;
            Rank = 11;
        }

        #endregion

        #region IPluginManagementControl Members

        /// <summary>
        /// Every method here uses this facade without a null check, so it must be set before the
        /// control is used.
        /// </summary>
        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        #endregion

        /// <summary>
        /// Offered only for mandates that pass CanExecuteBase and are currently locked.
        /// </summary>
        public bool CanExecuteUnlockMandate(IInternalAccount mandate)
            => CanExecuteBase(mandate) && mandate.IsLocked;

        public void ExecuteUnlockMandate(IInternalAccount mandate)
        {
            // Values are taken from the mandate and its last entry, with the de-registered token
            // stripped from the description and isLocked forced to false.
            var accountData = new AccountData(
                account: mandate, 
                number: mandate.Number,
                name: mandate.Name,
                description: GetDescription(mandate),
                termStart: mandate.GetLast().TermStart, 
                category: mandate.Category,
                splitSide: mandate.GetLast().SplitSide,
                isLocked: false,
                allowTags: true,
                createTags: true);
            
            PluginModelFacade.Save(accountData);
        }

        #region Auxiliary Methods

        /// <summary>
        /// An unsaved mandate is rejected first. With no matching setting or a null Mandates, the
        /// result is false.
        /// </summary>
        private bool CanExecuteBase(IAccount mandate)
        {
            if (!mandate.IsPersisted)
            {
                return false;
            }
            
            var paymentSetting = PluginModelFacade.GetAvailable<PaymentSetting>()
                .LastOrDefault(s => s.MandatoryClient == mandate.MandatoryClient);

            return paymentSetting?.Mandates != null && mandate.Type == paymentSetting.Mandates;
        }

        private IInternalAccountType? GetAccountTypeMandates(IMandatoryClient mandatoryClient)
            => PluginModelFacade.GetAvailable<PaymentSetting>()
                .Where(s => s.MandatoryClient == mandatoryClient).Recent()?
                .Mandates;

        /// <summary>
        /// Replace removes every occurrence of the token, so "Rent " plus the token becomes "Rent "
        /// with its trailing space kept.
        /// </summary>
        private static string GetDescription(INumberNameDescriptionObject mandate)
            => mandate.Description.Replace(Lib.Properties.Resources.TextTokenDeRegistered, string.Empty);

        /// <summary>
        /// GetAccountTypeMandates is called again for each account in the set. Ordering by id gives
        /// the list a stable order.
        /// </summary>
        private IEnumerable<IInternalAccount> GetMandates()
            => Current.GetSet().OfType<IInternalAccount>()
                .Where(a => a.Type == GetAccountTypeMandates(Current.MandatoryClient))
                .OrderById();

        #endregion

        #region Override Methods

        protected override void FillControl()
        {
            // Clearing first keeps a repeated fill from duplicating entries.
            BaseControl.Clear();
            BaseControl.AddRange(GetMandates().ToArray());
            BaseControl.GrantedEditMandate = PluginAuth.Access("payment/manage_mandates");
        }

        /// <summary>
        /// For example, a main-type account whose client has no payment setting, or whose setting
        /// points Main at another type, is rejected.
        /// </summary>
        protected override bool Handle(IAccount account)
        {
            if (!account.Type.IsMainType())
            {
                return false;
            }

            var accountTypeMandates = GetAccountTypeMandates(account.MandatoryClient);
            if (accountTypeMandates is null)
            {
                return false;
            }

            if (accountTypeMandates.Main != account.Type)
            {
                return false;
            }

            return true;
        }

        protected override bool IsModified() => BaseControl.IsModified();

        /// <summary>
        /// A null or empty mandate number blocks saving.
        /// </summary>
        protected override bool IsSavable()
            => !string.IsNullOrEmpty(BaseControl.MandateNumber);

        protected override void PrepareControl()
        {
            // UnPrepareControl must remove this same handler.
            PluginModelFacade.ObserveCreated<Rule>(Rule_Created);
        }

        protected override void Save()
        {
            // The null-forgiving operator assumes a mandate is selected. Category, split side and
            // lock state come from its last entry, so this save never changes the lock.
            var recentAccountData = BaseControl.SelectedMandate!.GetLast();
            
            var accountData = new AccountData(
                account: BaseControl.SelectedMandate, 
                number: BaseControl.MandateNumber,
                name: BaseControl.MandateName,
                description: BaseControl.MandateDescription,
                termStart: BaseControl.MandateStart, 
                category: recentAccountData.Category,
                splitSide: recentAccountData.SplitSide,
                isLocked: recentAccountData.IsLocked,
                allowTags: true,
                createTags: true);
            
            PluginModelFacade.Save(accountData);
        }

        protected override void UnPrepareControl()
        {
            PluginModelFacade.RemoveObserver<Rule>(Rule_Created);
        }

        #endregion

        #region Event Handlers

        private void Rule_Created(object sender, TypedEnumerableEventArgs<Rule> e)
        {
            // A rule matches when it is a branch from Current to an account of the client's
            // mandate type.
            bool isMandateRule(Rule r) => r.Type == RuleType.Branch
                && r.Account1 == Current
                && r.Account2.Type == GetAccountTypeMandates(Current.MandatoryClient);

            var rules = e.Enumerable.Where(isMandateRule).ToList();
            // The control is touched only when at least one rule matches.
            if (rules.Any())
            {
                BaseControl.AddRange(
                    rules.Select(r => r.Account2).Cast<IInternalAccount>().ToArray()
                );
            }
        }

        #endregion
    }
}
