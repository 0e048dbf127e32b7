/*
 * Implements the open-item clearing function for main accounts and their open-item accounts.
 * Execute opens a new FormClearOpenItems window and fills it with the account's open-item balances
 * that are non-zero or not yet cleared. When the form raises DemandBook, the selected balances are
 * checked for booking vetoes, and a popup collects the booking data. A clearing accounting circle
 * is then built, pre-processed and booked. Start subscribes to the transaction facade's Booked
 * event, so every open form whose account a booking touches is refilled on its own UI thread.
 * Prepare and UnPrepare attach and detach the form's three demand handlers in pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Interfaces;
using BellaZo.Base.BookLib;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.Lib.Attributes;

namespace BellaZo.Base.ClearOpenItems
{
    [ContextFunction(typeof(IMainAccount), Category = ContextFunctionCategory.Specific, Rank = "base-40_book_20_clear_open_items")]
    [ContextFunction(typeof(IOpenItemAccount), Category = ContextFunctionCategory.Specific, Rank = "base-40_book_20_clear_open_items")]
    public sealed class PluginClearOpenItems : PluginFunctionForm<FormClearOpenItems>, IPluginFunction, IPlugin
    {
        public PluginClearOpenItems()
        {
            // Several clearing windows may be open at once, which is why Execute takes the newest
            // window with GetForms().Last() instead of reusing one.
            MultipleForms = true;

            Caption = Properties.Resources.Caption;
            AccessPath = "accounting/book-clear";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;

            MenuPathBase = "/b_accounting";
            MenuPath = "/b_accounting/b_clear";
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            HelpTopic = "262.html";

            // Upgrade migrates the stored user settings, and resetting the flag stops that
            // migration from repeating each time the plugin is constructed.
            if (Properties.Settings.Default.UpgradeRequired)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
            }
        }

        private bool AccessGranted
        {
            get { return PluginAuth.Access("accounting/book-clear"); }
        }

        bool IPluginFunction.Enabled
        {
            get { return PluginAuth.Access("accounting/book-clear", true); }
        }

        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { private get; set; }

        [Requirement]
        public IPluginBookVetoInvoker PluginBookVetoInvoker { get; set; }

        [Requirement]
        public IPluginReportException PluginReportException { get; set; }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginReportAccountingCircles PluginReportAccountingCircles { get; set; }

        /// <summary>
        /// Clearing is offered on a main account only when that account works with open items.
        /// </summary>
        public bool CanExecute(IMainAccount account)
        {
            return AccessGranted && account.UseOpenItems;
        }

        public bool CanExecute(IOpenItemAccount openItem)
        {
            // An open item qualifies only if it has been persisted and is not deleted.
            return AccessGranted && !openItem.IsDeleted && openItem.IsPersisted;
        }

        public void Execute(IMainAccount account)
        {
            Execute(account, null);
        }

        /// <summary>
        /// Opens the form for the owning main account and then preselects this open item.
        /// </summary>
        public void Execute(IOpenItemAccount openItem)
        {
            Execute(openItem.MainAccount, openItem);
        }

        /// <summary>
        /// Without this subscription, open forms would not refresh after bookings made elsewhere.
        /// </summary>
        public override void Start()
        {
            PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
        }

        protected override void Prepare(FormClearOpenItems form)
        {
            form.DemandSubtotals += Form_DemandSubtotals;
            form.DemandBook += Form_DemandBook;
            form.DemandValidateSelection += Form_DemandValidateSelection;

            // The first available mandatory client is preselected, and it is null if there are
            // none.
            form.AddRange(PluginModelFacade.GetAvailable<Assessment>());
            form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
            form.MandatoryClient = PluginModelFacade.GetAvailable<IMandatoryClient>().FirstOrDefault();
        }

        protected override void UnPrepare(FormClearOpenItems form)
        {
            form.DemandValidateSelection -= Form_DemandValidateSelection;
            form.DemandSubtotals -= Form_DemandSubtotals;
            form.DemandBook -= Form_DemandBook;
        }

        private bool CurrentUserHasRightToBookInLockedPeriod()
        {
            return PluginAuth.Access("accounting/book_locked");
        }

        private void Execute(IMainAccount account, IOpenItemAccount openItem)
        {
            // Call is expected to create a new form, which GetForms().Last() then picks up.
            Call(new ArrayList());

            var form = GetForms().Last();
            form.Account = account;
            UpdateForm(form);

            if (openItem.IsNotNull())
            {
                form.Select(new IOpenItemAccount[] { openItem });
            }
        }

        /// <summary>
        /// Reports a veto when the check found one outright, or when the user was asked whether to
        /// continue and declined; the assessment is passed as null.
        /// </summary>
        private bool ExistsVeto(List<SimpleBalance> balances, out BookVetoInvokerResult vetoResult)
        {
            vetoResult = PluginBookVetoInvoker.Check(balances.Select(b => b.Account).ToArray(), null);
            return vetoResult.ExistsVeto || (vetoResult.AskToContinue && vetoResult.NotContinue);
        }

        private void Form_DemandBook(object sender, EventArgs e)
        {
            var form = (FormClearOpenItems)sender;
            var balances = form.GetSelected();

            BookVetoInvokerResult vetoResult;
            if (ExistsVeto(balances, out vetoResult))
            {
                // On a veto, the selection shrinks to the open items without a veto and nothing is
                // booked, so the user can review the selection and book again.
                var unveto = balances.Select(b => b.Account).Except(vetoResult.AccountsExistsVeto).OfType<IOpenItemAccount>().ToArray();
                form.Select(unveto);
                return;
            }

            // A zero sum means the selected balances cancel each other, so no open item is needed
            // to carry a remainder.
            var amount = balances.Sum(balance => balance.Amount);
            var currency = PluginModelFacade.Default<IAccountingUnit>();
            var assessment = form.Assessment;
            var client = form.MandatoryClient;
            var documentType = PluginModelFacade.GetAvailable<IDocumentType>().Default();
            // The accounting date defaults to the latest TermsStart among the selected items, and
            // every selected balance must belong to an IOpenItemAccount.
            var accountingDate = balances.Select(balance => ((IOpenItemAccount)balance.Account).TermsStart).Max();
            var minAccountingDate = GetMinAccountingDateDependingOnUserRights(client);
            var user = PluginAuth.Current;

            var clearPopup = new FormAccountingCircleData();
            clearPopup.AddRange(PluginModelFacade.GetAvailable<Assessment>());
            clearPopup.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());

            clearPopup.VisibleMandatoryClient = PluginModelFacade.GetAvailable<IMandatoryClient>().AreMultiple();
            clearPopup.VisibleAssessment = PluginModelFacade.GetAvailable<Assessment>().Any();
            clearPopup.NeedOpenItem = (amount != 0);
            clearPopup.MandatoryClient = client;
            clearPopup.Assessment = assessment;
            clearPopup.DocumentType = documentType;
            clearPopup.AccountingDate = accountingDate;
            clearPopup.DocumentDate = accountingDate;
            clearPopup.DocumentNumber = form.Account.Number;
            clearPopup.AccountingText = clearPopup.NeedOpenItem ? Properties.Resources.DefaultAccountingTextNonZero : Properties.Resources.DefaultAccountingTextZero;
            clearPopup.OpenItemNumber = form.Account.Number;
            clearPopup.OpenItemName = Properties.Resources.DefaultAccountingTextNonZero;
            clearPopup.MinAccountingDate = minAccountingDate;

            if (clearPopup.NeedOpenItem)
            {
                // With a remainder, the distinct selected open items are offered as candidates to
                // take it over.
                clearPopup.AddRange(balances.Select(b => b.Account).Cast<IOpenItemAccount>().Distinct());
            }

            if (clearPopup.ShowDialog() == DialogResult.OK)
            {
                // An existing open item is used only if a remainder exists and the user chose to
                // reuse one.
                var existingOpenItem = (clearPopup.NeedOpenItem && clearPopup.UseExistingOpenItem) ? clearPopup.SelectedOpenItemAccount : null;
                var builder = new ClearOpenItemsAccountingCircleBuilder(currency, clearPopup.DocumentType, clearPopup.Assessment, user, form.Account, existingOpenItem);

                foreach (var balance in balances)
                {
                    // The reused open item's balance is skipped unless it spans more than one
                    // non-null account; every other balance is added to the builder.
                    if (balance.Account == existingOpenItem && !balance.Accounts.Where(a => a != null).AreMultiple()) continue;
                    builder.Add((IOpenItemAccount)balance.Account, balance);
                }

                // A delegating open item is created only when the builder needs one and the user
                // asked for a new open item.
                if (builder.NeedDelegatingOpenItem && clearPopup.CreateNewOpenItem)
                {
                    builder.CreateDelegatingOpenItem(clearPopup.OpenItemNumber, clearPopup.OpenItemName, clearPopup.OpenItemDescription, clearPopup.DocumentDate);
                }

                try
                {
                    AccountingCircle accountingCircle = builder.GetClearingAccountingCircle(
                        clearPopup.AccountingDate,
                        clearPopup.DocumentDate,
                        clearPopup.DocumentNumber,
                        clearPopup.AccountingText);

                    // A failing circle does not reject all circles, booking into a locked period
                    // follows the user's right, and dynamic open items are allowed.
                    var accountingCircleBookingPreProcessor = new AccountingCircleBookingPreProcessor
                    {
                        DenyAllIfError = false,
                        AllowBookInLockedPeriod = PluginAuth.Access("accounting/book_locked"),
                        AllowDynamicOpenItems = true,
                        CallerName = Properties.Resources.DefaultAccountingTextZero,
                        MessageTextDenyAll = Properties.Resources.MessageTextClearingOpenItemsDisallowed,
                    };

                    // Process returns the circles it lets through; if none come back, the circle
                    // is shown in a report of disallowed circles instead of being booked.
                    if (accountingCircleBookingPreProcessor.Process(new AccountingCircle[] { accountingCircle }).Any())
                    {
                        PluginTransactionDataFacade.Book(accountingCircle);
                        // The booking pipes run only when Book actually persisted the circle.
                        if (accountingCircle.IsPersisted)
                        {
                            InvokeBookingPipe(accountingCircle);
                        }
                    }
                    else
                    {
                        PluginReportAccountingCircles.ShowAsync(new AccountingCircle[] { accountingCircle }, Properties.Resources.CaptionClearingOpenItemsDisallowedAccountingCircles);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building, checking or booking is passed to the exception
                    // reporter, and no partial result is kept here.
                    PluginReportException.AskThenReport(ex);
                }
            }
        }

        private void Form_DemandSubtotals(object sender, EventArgs e)
        {
            var form = (FormClearOpenItems)sender;
            UpdateForm(form);
        }

        private void Form_DemandValidateSelection(object sender, EventArgs e)
        {
            var form = (FormClearOpenItems)sender;
            // Drops the chosen assessment when the veto check says booking with it is not allowed
            // for this account.
            var vetoResult = PluginBookVetoInvoker.Check(new IAccount[] { form.Account }, form.Assessment);
            if (vetoResult.VetoBookAssessmentNotAllowed)
            {
                form.Assessment = null;
            }
        }

        private DateTime GetMinAccountingDateDependingOnUserRights(IMandatoryClient client)
        {
            // With the locked-period right, the earliest date is the day after DateFinish;
            // otherwise it is the day after the later of DateFinish and DateLock. For example,
            // with DateFinish on day 31 and DateLock on day 40, the minimum is day 41 without the
            // right and day 32 with it.
            DateTime result = CurrentUserHasRightToBookInLockedPeriod() ? client.DateFinish : Max(client.DateFinish, client.DateLock);
            return result.AddDays(1);
        }

        private void InvokeBookingPipe(AccountingCircle accountingCircle)
        {
            // Runs the booking pipes on the MDI parent's thread through a synchronous Invoke.
            PluginMdi.MdiParent.Invoke(new MethodInvoker(() => PluginBookPipeInvoker.InvokePipes(accountingCircle)));
        }

        private static DateTime Max(DateTime dateTime1, DateTime dateTime2)
        {
            return dateTime1 > dateTime2 ? dateTime1 : dateTime2;
        }

        private void PluginTransactionDataFacade_Booked(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            foreach (var form in GetForms())
            {
                // The Booked event may arrive off the UI thread, so each form handles its own
                // marshalling.
                UpdateIfPossibleAndRequired(form, e.Argument);
            }
        }

        private void UpdateForm(FormClearOpenItems form)
        {
            var account = form.Account;

            // If the account has no available open items, the form is neither cleared nor
            // refilled.
            if (account.GetAvailableOpenItems().Any())
            {
                form.Clear();

                // Queries real data over the whole date range, for the account's mandatory client
                // and the form's current assessment.
                var parameter = new QueryByDateParameter(account.MandatoryClient, form.Assessment, TransactionDataEnum.RealData, DateTime.MinValue, DateTime.MaxValue);
                parameter.Add(new AccountFilter(account.GetAvailableOpenItems()));

                // Adds one filter for each internal account type in the account type's set.
                foreach (var mandateAccountType in account.Type.GetSet().OfType<IInternalAccountType>())
                {
                    parameter.Add(new AccountFilter(mandateAccountType, true));
                }

                // Keeps a balance if it is non-zero or not yet marked clear, so only zero balances
                // that are already cleared drop out.
                var balances = PluginTransactionDataFacade
                    .GetSimpleBalances(new QueryByDateParameter[] { parameter })
                    .Where(balance => balance.Amount != 0 || !balance.IsClear);

                form.AddRange(balances);
            }
        }

        private void UpdateIfPossibleAndRequired(FormClearOpenItems form, IEnumerable<AccountingCircle> accountingCircles)
        {
            // Re-enters itself on the form's thread, and the return stops the body from also
            // running on the calling thread.
            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(() => UpdateIfPossibleAndRequired(form, accountingCircles)));
                return;
            }

            // Refills the form only if at least one booked circle books the form's account.
            if (form.Account != null && accountingCircles.Any(c => c.Books(form.Account)))
            {
                UpdateForm(form);
            }
        }
    }
}
