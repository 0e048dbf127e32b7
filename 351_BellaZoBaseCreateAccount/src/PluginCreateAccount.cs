/*
 * Adds a create-account command to the create context menu for mandatory clients, account types
 * and account classes, and opens a child form that builds and saves the new account. The
 * CanExecute overloads decide when the command is offered. Each Execute overload hands its item to
 * Call inside a one-element list, and Prepare reads the first element of the context list to
 * preselect it on the form. Process turns the form's values into an account, its data record and
 * any payment terms, then saves them through a transaction repeater.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.CreateAccount
{
    [ContextFunction(typeof(IMandatoryClient), Category = ContextFunctionCategory.Create, Rank = "base-50_create_40_account")]
    [ContextFunction(typeof(IAccountType), Category = ContextFunctionCategory.Create, Rank = "base-50_create_40_account")]
    [ContextFunction(typeof(AccountClass), Category = ContextFunctionCategory.Create, Rank = "base-50_create_40_account")]
    public sealed class PluginCreateAccount : PluginFunctionChildForm<IPluginManagement, FormCreateAccount>
    {
        public PluginCreateAccount()
        {
            Caption = Properties.Resources.MenuCaption;
            AccessPath = "accounting/management/create_account";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            MenuPathBase = "/create";
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPath = "/create/40_account";
            ShortcutKeys = Properties.Resources.Shortcut.Parse<Keys>();
            Image = Properties.Resources.new_account;
            HelpTopic = @"252.html#c925";
        }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }
        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public bool CanExecute(IMandatoryClient mandatoryClient) =>
            PluginAuth.Access(AccessPath) && !mandatoryClient.IsDeleted;

        /// <summary>
        /// An account class of open item degree is refused even when access is granted and the
        /// class is not deleted.
        /// </summary>
        public bool CanExecute(AccountClass accountClass)
        {
            return PluginAuth.Access(AccessPath)
                   && !accountClass.IsDeleted
                   && accountClass.Degree != AccountDegree.OpenItem;
        }

        /// <summary>
        /// Open item account types are refused, which parallels the degree check on account
        /// classes.
        /// </summary>
        public bool CanExecute(IAccountType accountType)
        {
            return PluginAuth.Access(AccessPath)
                   && !accountType.IsDeleted
                   && !(accountType is IOpenItemAccountType);
        }

        /// <summary>
        /// Always returns null, so callers never receive the created account from Execute.
        /// </summary>
        public IAccount Execute(AccountClass accountClass)
        {
            Call(new ArrayList {accountClass});
            return null;
        }

        public IAccount Execute(IAccountType accountType)
        {
            Call(new ArrayList {accountType});
            return null;
        }

        public IAccount Execute(IMandatoryClient mandatoryClient)
        {
            Call(new ArrayList {mandatoryClient});
            return null;
        }

        protected override void Prepare(FormCreateAccount form, ArrayList context)
        {
            // With a null or empty context the form opens with nothing preselected.
            object context0 = null;
            if (context != null && context.Count > 0)
                context0 = context[0];

            // Any other first element is ignored. Accounts are loaded before Select so the form
            // can work with them.
            if (context0 is IAccount || context0 is AccountClass || context0 is IAccountType || context0 is IMandatoryClient)
            {
                PluginModelFacade.Load<IAccount>();
                form.Select(context0);
            }
        }

        protected override void Process(FormCreateAccount form)
        {
            var percentCalc = form.Percent;
            // PreventPercent zeroes only the booked share. For example, a Percent of 30 with
            // PreventPercent set gives book 0 and calc 30.
            var percentBook = form.PreventPercent ? decimal.Zero : percentCalc;
            var account = CreateAccount(form.AccountClass, form.IsPercent, percentBook, percentCalc);

            var data = new AccountData(account, form.Number, form.AccountName, form.AccountDescriptionTagsIncluded,
                GetTermsStart(account), form.AccountCategory, SubtotalCondition.Normal, form.IsLocked);

            var unsavedTerms = GetUnsavedTerms(form, account);

            // OnDemand runs only when Start returns true for the Save delegate.
            if (PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreate)
                .Start(() => Save(account, data, unsavedTerms.ToArray())))
                OnDemand(account);
        }

        /// <summary>
        /// Only a Double degree class gives a MainAccount, split when isSplit is set. Every other
        /// degree gives an InternalAccount, and the percentages are then unused.
        /// </summary>
        private static IAccount CreateAccount(AccountClass accountClass, bool isSplit, decimal percentBook, decimal percentCalc)
        {
            if (accountClass.Degree == AccountDegree.Double)
            {
                return isSplit
                    ? MainAccount.CreateSplitAccount(accountClass, percentBook, percentCalc)
                    : new MainAccount(accountClass);
            }

            return new InternalAccount(accountClass);
        }

        private static System.DateTime GetTermsStart(IAccount account)
        {
            // An account that is not an open item account gets the current local time as its terms
            // start.
            return (account as IOpenItemAccount)?.TermsStart ?? System.DateTime.Now;
        }

        private static IEnumerable<TermOfPayment> GetUnsavedTerms(FormCreateAccount form, IAccount account)
        {
            // Accounts without payment terms get an empty array, so Save skips saving terms.
            return account is ITermOfPaymentAccount converted
                ? new TermOfPaymentParser(converted, form.TermOfPaymentTemplate).GetUnsavedTerms()
                : System.Array.Empty<TermOfPayment>();
        }

        private void Save(IAccount account, AccountData data, TermOfPayment[] unsavedTerms)
        {
            // The account is saved before its data record and terms.
            PluginModelFacade.Save(new[] { account });
            PluginModelFacade.Save(new[] { data });
            if (unsavedTerms.Any()) PluginModelFacade.Save(unsavedTerms.ToArray());

            // IsMainType is checked first so the cast to IMainAccountType is reached only for main
            // types. Only those flagged OpenItem get their open item class ensured, inside the
            // ambient transaction.
            if (account.Type.IsMainType() && ((IMainAccountType) account.Type).OpenItem)
                PluginServiceCreateOpenItem.EnsureOpenItemAccountClassUseAmbientTransaction(account as IMainAccount);
        }
    }
}
