/*
 * Runs a single entry form for accounting circles and answers its demand events: booking real
 * data, drafts and completions, saving master data, and checking vetoes and duplicates. Other code
 * can register one pending request before the form asks for it through DemandPendingRequestToBook:
 * a completion, a draft to replace, a draft to resolve, or a row to transfer. Each of those four
 * setters clears the other requests, and ClearDependencies resets them after every booking or
 * clear. Possible duplicates are loaded on a background task when the form asks, and booking waits
 * briefly for that load before comparing. Saving runs on an asynchronously invoked delegate whose
 * callback marshals the result back to the form, runs the booking pipes and updates the subtotal
 * balances that Prepare starts computing on a pool thread.
 */
using BellaZo.Base.BookLib;
using BellaZo.Base.EnterAccountingCircle.Properties;
using BellaZo.Base.Lib;
using BellaZo.Book.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;

namespace BellaZo.Base.EnterAccountingCircle
{
    /// <summary>
    /// MultipleForms is false, so the pending fields, draft mode and duplicate candidates below all
    /// belong to the one open entry form.
    /// </summary>
    public sealed class PluginEnterAccountingCircle : PluginFunctionForm<FormEnterAccountingCircle>, IPluginBook, IPluginFunctionExtensible
    {
        /// <summary>
        /// AccessPath is the parent of most sub-rights defined in DefineAccess. The right to book
        /// locked data sits directly under AccessPathBase.
        /// </summary>
        public PluginEnterAccountingCircle()
        {
            Caption = Properties.Resources.MenuCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            AccessPath = "accounting/accounting";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessPathBase = "accounting";
            AccessCaptionBase = Properties.Resources.AccessCaptionBase;
            AccessDescriptionBase = Properties.Resources.AccessDescriptionBase;
            MenuCaptionBase = Properties.Resources.MenuCaptionBase;
            MenuPathBase = "/b_accounting";
            MenuPath = "/b_accounting/a_enter";
            MultipleForms = false;
            HelpTopic = "261.html";
        }

        /// <summary>
        /// Raised by FormClosed with this plugin, not the form, as sender.
        /// </summary>
        public event EventHandler FormEnterAccountingCircleClosed;

        /// <summary>
        /// Dependencies marked Requirement are assigned from outside the plugin. Most have private
        /// getters, so other code can only set them.
        /// </summary>
        [Requirement]
        public IPluginReportAccountingCircles PluginAccountingCircles { private get; set; }
        [Requirement]
        public IPluginBookPipeInvoker PluginBookPipeInvoker { private get; set; }
        [Requirement]
        public IPluginBookVetoInvoker PluginBookVetoInvoker { get; set; }
        [Requirement]
        public IPluginDrafts PluginDrafts { private get; set; }
        [Requirement]
        public IPluginManageDraft PluginManageDraft { private get; set; }
        [Requirement]
        public IPluginMdiChildFormsManagement PluginMdiChildFormsManagement { get; set; }
        [Requirement]
        public IPluginReportException PluginReportException { private get; set; }
        [Requirement]
        public IPluginTransactionDataFacade PluginTransactionDataFacade { private get; set; }
        [Requirement]
        public IPluginTransactionDataSinkDynamicData PluginTransactionDataSinkDynamicData { private get; set; }

        /// <summary>
        /// Separates rules in DemandSave and reports the rules a circle books. It is cleared in
        /// ClearDependencies and after the booked rules are saved.
        /// </summary>
        private readonly DynamicBranchRuleSupporter _dynamicBranchRuleSupporter = new DynamicBranchRuleSupporter();
        /// <summary>
        /// Set before the duplicate candidates start loading and reset once they are stored.
        /// CheckForDuplicate polls it.
        /// </summary>
        private bool _checkForDuplicatesIsRunning;
        /// <summary>
        /// Chooses the draft or the real-data source for duplicate candidates and the matching
        /// question text. It is also handed to the form with every pending request.
        /// </summary>
        private bool _isDraftMode;
        /// <summary>
        /// The circle whose internal accounts are to be completed. While it is set, the duplicate
        /// check is skipped.
        /// </summary>
        private AccountingCircle _pendingCompletion;
        private AccountingCircle _pendingDraftToReplace;
        private AccountingCircle _pendingDraftToResolve;
        /// <summary>
        /// Keeps the draft to resolve when a switch to draft mode drops _pendingDraftToResolve. A
        /// switch back to booking restores the draft from here.
        /// </summary>
        private AccountingCircle _pendingDraftToResolveInitial;
        private AccountingRowAccount _pendingToTransfer;
        /// <summary>
        /// One query per client, built on the pool thread in InitSubtotals. SetBalances and
        /// UpdateBalances both walk this list.
        /// </summary>
        private List<QueryByDateParameter> _queries;
        /// <summary>
        /// Collects the balances of each query. UpdateBalances adds every newly booked circle's
        /// balances to it.
        /// </summary>
        private FullBalanceResult _result;
        /// <summary>
        /// Starts empty, so GetDuplicates finds nothing until a background load has stored
        /// candidates.
        /// </summary>
        private AccountingCircle[] _candidatesForDuplicates = new AccountingCircle[0];

        /// <summary>
        /// Clears the entry form from outside and resets all per-entry state.
        /// </summary>
        public void Clear()
        {
            // Fails when more than one entry form is open. With none open, form below is null.
            Condition.IsValidOperationIf(!PluginMdi.MdiParent.MdiChildren.OfType<FormEnterAccountingCircle>().AreMultiple());
            var form = PluginMdi.MdiParent.MdiChildren.OfType<FormEnterAccountingCircle>().SingleOrDefault();
            form?.Clear(true);
            // Runs even without an open form, so pending requests are still dropped.
            ClearDependencies(form);
        }

        /// <summary>
        /// Only sets the flag. Pending requests stay as they are.
        /// </summary>
        public void SetDraftMode()
        {
            _isDraftMode = true;
        }

        public void SetPendingCompletion(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            // The circle must allow completing its internal accounts. BookCompletion later adds
            // the missing accounts to this circle's rows.
            Condition.ArgumentIs(accountingCircle, c => c.CanCompleteInternalAccounts(), nameof(accountingCircle), "");
            ClearPendingRequestsToBook();
            _pendingCompletion = accountingCircle;
        }

        public void SetPendingDraftToReplace(AccountingCircle accountingCircle)
        {
            Condition.ArgumentIsNotNull(accountingCircle, nameof(accountingCircle));
            Condition.ArgumentIs(accountingCircle, c => c.IsDraft(), nameof(accountingCircle), "");
            // Replacing implies draft mode. IsDuplicate then ignores this draft, and SaveAsync
            // deletes a copy of it after the new draft is saved.
            ClearPendingRequestsToBook();
            _pendingDraftToReplace = accountingCircle;
            _isDraftMode = true;
        }

        public void SetPendingDraftToResolve(AccountingCircle accountingCircle)
        {
            // Null is allowed and clears the draft to resolve. A non-null circle must be a draft.
            Condition.IsValidOperationIf((accountingCircle != null && accountingCircle.IsDraft()) ||
                                         (accountingCircle == null));
            ClearPendingRequestsToBook();
            // Both fields take the same circle, so Form_DemandBookingModeChanged can restore it
            // later.
            _pendingDraftToResolveInitial = accountingCircle;
            _pendingDraftToResolve = accountingCircle;
        }

        public void SetPendingToTransfer(AccountingRowAccount accountingRowAccount)
        {
            Condition.ArgumentIsNotNull(accountingRowAccount, nameof(accountingRowAccount));
            // Only an account whose row is an AccountingCircleRow can be transferred.
            Condition.IsValidOperationIf(accountingRowAccount.AccountingRow is AccountingCircleRow);
            ClearPendingRequestsToBook();
            _pendingToTransfer = accountingRowAccount;
        }

        protected override void DefineAccess()
        {
            // Each right pairs a path, caption and description with a setter that switches the
            // matching permission flag on the form.
            DefineAccess("accounting/accounting/1book",
                Properties.Resources.AccessBook,
                Properties.Resources.AccessBookDescription,
                (FormEnterAccountingCircle form, bool access) => form.AllowBook = access);
            DefineAccess("accounting/book_locked",
                Properties.Resources.AccessBookLocked,
                Properties.Resources.AccessBookLockedDescription,
                (FormEnterAccountingCircle form, bool access) => form.AllowBookLocked = access);
            DefineAccess("accounting/accounting/3print",
                Properties.Resources.AccessPrint,
                Properties.Resources.AccessPrintDescription,
                (FormEnterAccountingCircle form, bool access) => form.AllowPrint = access);
            DefineAccess("accounting/accounting/2export",
                Properties.Resources.AccessExport,
                Properties.Resources.AccessExportDescription,
                (FormEnterAccountingCircle form, bool access) => form.AllowExport = access);
            DefineAccess("accounting/accounting/manage-rules",
                Properties.Resources.AccessManageRules,
                Properties.Resources.AccessManageRulesDescription,
                (FormEnterAccountingCircle form, bool access) => form.AllowManageRules = access);
            DefineAccess("accounting/accounting/book-draft",
                Properties.Resources.AccessCaptionDraft,
                Properties.Resources.AccessDescriptionDraft,
                (FormEnterAccountingCircle form, bool access) => form.AllowDraft = access);
        }

        protected override void Prepare(FormEnterAccountingCircle form)
        {
            // The current user is set on the form before the master data.
            form.Set(PluginAuth.Current);
            // The form's master data; the units first, so that the grid can open its first entry
            // line when the client is chosen.
            form.AddRange(PluginModelFacade.GetAvailable<IAccountingUnit>());
            form.AddRange(PluginModelFacade.GetAvailable<IDocumentType>());
            form.AddRange(PluginModelFacade.GetAvailable<Assessment>());
            form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());
            // Text templates are optional and are set only when their plugin is present.
            if (Kernel.GetPlugin<IPluginAccountingCircleTextTemplates>() != null)
            {
                form.AccountingTextTemplates = Kernel.GetPlugin<IPluginAccountingCircleTextTemplates>().AccountingCircleTextTemplates;
            }
            // Every handler added here is removed again in UnPrepare.
            form.Closed += FormClosed;
            form.DemandBookRealData += Form_DemandBookRealData;
            form.DemandBookCompletion += Form_DemandBookCompletion;
            form.DemandBookDraft += Form_DemandBookDraft;
            form.DemandCheckVeto += Form_DemandCheckVeto;
            form.DemandSave += Form_DemandSave;
            form.DemandDelete += Form_DemandDelete;
            form.DemandClear += Form_DemandClear;
            form.DemandPendingRequestToBook += Form_DemandPendingRequestToBook;
            form.DemandCheckForDuplicates += Form_DemandCheckForDuplicates;
            form.DemandBookingModeChanged += Form_DemandBookingModeChanged;
            // Returns at once. Balances reach the form later through form.Invoke from a pool
            // thread.
            InitSubtotals(form);
        }

        /// <summary>
        /// Removes exactly the eleven handlers that Prepare attached.
        /// </summary>
        protected override void UnPrepare(FormEnterAccountingCircle form)
        {
            form.DemandBookingModeChanged -= Form_DemandBookingModeChanged;
            form.DemandCheckForDuplicates -= Form_DemandCheckForDuplicates;
            form.DemandPendingRequestToBook -= Form_DemandPendingRequestToBook;
            form.DemandClear -= Form_DemandClear;
            form.DemandBookCompletion -= Form_DemandBookCompletion;
            form.DemandBookRealData -= Form_DemandBookRealData;
            form.DemandBookDraft -= Form_DemandBookDraft;
            form.DemandCheckVeto -= Form_DemandCheckVeto;
            form.DemandSave -= Form_DemandSave;
            form.DemandDelete -= Form_DemandDelete;
            form.Closed -= FormClosed;
        }

        /// <summary>
        /// The default button is No, so pressing Enter does not book a duplicate. The result is
        /// true only when the user answers Yes.
        /// </summary>
        private bool AskBookDuplicate(AccountingCircle[] duplicates)
        {
            return MessageBoxScrollable.Show(
                !_isDraftMode
                    ? GetQuestionTextBookDuplicateRealData(duplicates)
                    : GetQuestionTextBookDuplicateDraft(duplicates),
                Properties.Resources.CaptionBookDuplicate,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Yes resolves the draft partially and No keeps the rest as a new draft. Cancel does
        /// neither, but BookRealData still books the circle.
        /// </summary>
        private DialogResult AskResolveDraftPartially(AccountingCircle accountingCircle)
        {
            return MessageBox.Show(GetQuestionTextResolveDraftPartially(accountingCircle),
                Properties.Resources.BookDraftQuestionCaption, MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns false only when duplicates exist and the user declines. In that case the circle
        /// is selected in the form and the duplicates are shown in a separate list.
        /// </summary>
        private bool CanBookIfDuplicate(AccountingCircle accountingCircle, FormEnterAccountingCircle form)
        {
            if (!CheckForDuplicate(accountingCircle))
            {
                form.Select(accountingCircle);
                ShowDuplicates(accountingCircle);
                return false;
            }
            return true;
        }

        private bool CanInvoke(FormEnterAccountingCircle form)
        {
            // Marshalling to the form works only while its handle exists and it is not disposed.
            return form.IsHandleCreated && !form.IsDisposed;
        }

        private bool CheckForDuplicate(AccountingCircle accountingCircle)
        {
            // Waits for a running candidate load. With n starting at 0, the condition passes for n
            // = 0 to 5, so there are at most six sleeps, about three seconds. After that the check
            // uses whatever candidates are stored.
            var n = 0;
            while (_checkForDuplicatesIsRunning && n++ <= 5)
            {
                Thread.Sleep(500);
            }
            var duplicates = GetDuplicates(accountingCircle);
            if (duplicates.None())
            {
                return true;
            }
            return AskBookDuplicate(duplicates);
        }

        /// <summary>
        /// Resets everything tied to one entry: rules, pending requests, draft mode (back to
        /// false), duplicate candidates and open hint windows. The form parameter is not used.
        /// </summary>
        private void ClearDependencies(FormEnterAccountingCircle formEnterAccountingCircle)
        {
            _dynamicBranchRuleSupporter.Clear();
            ClearPendingRequestsToBook();
            _isDraftMode = false;
            _candidatesForDuplicates = new AccountingCircle[0];
            PluginMdiChildFormsManagement.CloseAll<FormShowAccountingHint>();
        }

        private void ClearPendingRequestsToBook()
        {
            _pendingDraftToResolve = null;
            _pendingDraftToResolveInitial = null;
            _pendingDraftToReplace = null;
            _pendingCompletion = null;
            _pendingToTransfer = null;
        }

        /// <summary>
        /// A lazy iterator: nothing happens until it is enumerated. For each internal account type
        /// still unbooked on the side, it copies the template row's account and text into a new
        /// account. That account is added to toComplete as a side effect and also yielded.
        /// </summary>
        private IEnumerable<AccountingRowAccount> Complete(AccountingCircleRow toComplete,
            AccountingCircleRow template, AccountingSide accountingSide)
        {
            foreach (var at in toComplete.GetNotBookedInternalAccountTypes(accountingSide))
            {
                if (template.Books(at, accountingSide))
                {
                    var ra = template.GetAccountingRowAccount(at, accountingSide);
                    var completed = new AccountingRowAccount(toComplete, ra.Account, accountingSide) { Text = ra.Text };
                    toComplete.Add(completed);
                    yield return completed;
                }
            }
        }

        private bool ExistVeto(AccountingCircle accountingCircle)
        {
            // True for a hard veto, or when the user was asked whether to continue and declined.
            var result = PluginBookVetoInvoker.Check(accountingCircle);
            return result.ExistsVeto || (result.AskToContinue && result.NotContinue);
        }

        private void Form_DemandBookCompletion(object sender, TypedEventArgs<AccountingCircle> e)
        {
            BookCompletion(e.Argument, (FormEnterAccountingCircle)sender);
        }

        private void Form_DemandBookDraft(object sender, TypedEventArgs<AccountingCircle> e)
        {
            BookDraft(e.Argument, (FormEnterAccountingCircle)sender);
        }

        /// <summary>
        /// Keeps _isDraftMode in step with the form and moves a pending draft to resolve between
        /// the resolve and replace requests.
        /// </summary>
        private void Form_DemandBookingModeChanged(object sender, EventArgs e)
        {
            var form = (FormEnterAccountingCircle)sender;
            _isDraftMode = form.IsDraft;
            // Switching to draft while a draft is to be resolved: Yes turns it into the draft to
            // replace. In every case the resolve request is dropped.
            if (_isDraftMode && _pendingDraftToResolve != null)
            {
                if (MessageBox.Show(Properties.Resources.QuestionTextBookingModeChangeFromBookAndResolveDraftToDraft,
                    Properties.Resources.CaptionBookingModeChangedToDraftDraftToResolvePendig,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    _pendingDraftToReplace = _pendingDraftToResolve;
                }
                _pendingDraftToResolve = null;
            }
            else if (!_isDraftMode && _pendingDraftToResolve == null && _pendingDraftToResolveInitial != null)
            {
                MessageBox.Show(Properties.Resources.MessageTextDraftToResolveIsPending,
                    Properties.Resources.CaptionBookingModeChangedToBookDraftToResolvePending,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                _pendingDraftToResolve = _pendingDraftToResolveInitial;
            }
        }

        private void Form_DemandBookRealData(object sender, TypedEventArgs<AccountingCircle> e)
        {
            BookRealData(e.Argument, (FormEnterAccountingCircle)sender);
        }

        /// <summary>
        /// The tuple carries the client, assessment and document number that the candidates are
        /// loaded for.
        /// </summary>
        private void Form_DemandCheckForDuplicates(object sender, TypedEventArgs<Tuple<IMandatoryClient, Assessment, string>> eventArgs)
        {
            if (_pendingCompletion != null) // Bei Ergänzungen besteht ohnehin schon Schutz vor doppelter Erfassung.
            {
                // Emptying the candidates makes GetDuplicates find nothing for this entry.
                _candidatesForDuplicates = new AccountingCircle[0];
                return;
            }
            SetAccountingCirclesPossibleDuplicatesAsync(eventArgs.Argument.Item1, eventArgs.Argument.Item2, eventArgs.Argument.Item3);
        }

        private void Form_DemandCheckVeto(object sender, TypedEventArgs<AccountingCircle> e)
        {
            var form = (FormEnterAccountingCircle)sender;
            // On a veto the form is flagged and the circle is passed to Call.
            if (ExistVeto(e.Argument))
            {
                form.IsVeto = true;
                Call(new ArrayList{e.Argument});
            }
        }

        private void Form_DemandClear(object sender, EventArgs e)
        {
            ClearDependencies((FormEnterAccountingCircle)sender);
        }

        private void Form_DemandDelete(object sender, TypedEventArgs<IUserDeletableObject[]> e)
        {
            PluginModelFacade.Delete(e.Argument);
        }

        /// <summary>
        /// Draft mode is always reported. Completion, replace and transfer are reported only when
        /// set, so at most one of them is normally present.
        /// </summary>
        private void Form_DemandPendingRequestToBook(object sender, TypedEventArgs<PendingRequestToBook> e)
        {
            if (_pendingCompletion != null)
            {
                e.Argument.SetToComplete(_pendingCompletion);
            }
            e.Argument.IsDraftModeRequested = _isDraftMode;
            if (_pendingDraftToReplace != null)
            {
                e.Argument.SetDraftToReplace(_pendingDraftToReplace);
            }
            if (_pendingToTransfer != null)
            {
                e.Argument.SetToTransfer(_pendingToTransfer);
            }
        }

        /// <summary>
        /// Saves the form's master-data edits in one transaction. Items that the rule supporter
        /// returns from Process are left out here.
        /// </summary>
        private void Form_DemandSave(object sender, TypedEventArgs<IIdObject[]> e)
        {
            try
            {
                Condition.ArgumentIsNotNull(e, nameof(e));
                // Runs before the transaction scope opens. Rules it returns are skipped in the
                // loop below.
                var rules = _dynamicBranchRuleSupporter.Process(e.Argument.OfType<Rule>()).ToArray();
                using (var scope = new TransactionScope())
                {
                    foreach (var item in e.Argument)
                    {
                        if (item == null)
                        {
                            // Throwing inside the scope prevents Complete, so nothing from this
                            // call is committed.
                            throw new ArgumentException("Null ist unzulässig.");
                        }
                        if (!rules.Contains(item))
                        {
                            var itemType = item.GetType();
                            // Matching is by exact runtime type, so a subclass of a listed type
                            // reaches the unknown-type exception.
                            if (itemType == typeof (AccountClass))
                            {
                                PluginModelFacade.Save(item as AccountClass);
                            }
                            else if (itemType == typeof (OpenItemAccount))
                            {
                                PluginModelFacade.Save(item as IOpenItemAccount);
                            }
                            else if (itemType == typeof (AccountData))
                            {
                                PluginModelFacade.Save(item as AccountData);
                            }
                            else if (itemType == typeof(Rule))
                            {
                                PluginModelFacade.Save(item as Rule);
                            }
                            else if (itemType == typeof(TermOfPayment))
                            {
                                PluginModelFacade.Save(item as TermOfPayment);
                            }
                            else
                            {
                                throw new ArgumentException("unbekannter Typ: " + item.GetType());
                            }
                        }
                    }
                    // Without Complete, disposing the scope rolls the saves back.
                    scope.Complete();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.ToString());
                // Nothing of this call was saved, so the user is told.
                PluginReportException.AskThenReport(exception);
            }
        }

        private void FormClosed(object sender, EventArgs e)
        {
            FormEnterAccountingCircleClosed?.Invoke(this, EventArgs.Empty);
        }

        private AccountingCircle[] GetAccountingCirclesDraftPossibleDuplicates(IMandatoryClient mandatoryClient, Assessment assessment, string documentNumber)
        {
            // Reads drafts over the whole date range for the client. Null assessment means any
            // assessment, and the document number must match exactly.
            return PluginDrafts.GetAccountingCircles(new QueryByDateFieldParameter(mandatoryClient, assessment, TransactionDataEnum.Both, DateTime.MinValue, DateTime.MaxValue)).Where(c => (assessment == null || c.Assessment == assessment) && c.DocumentNumber == documentNumber).ToArray();
        }

        /// <summary>
        /// Pairs each row of the entered circle with a row of the circle to complete and collects
        /// the accounts added to those rows. The matched list stops one target row from being used
        /// twice. For example, with target rows on the same accounts of 100 and 50 and entered rows
        /// of 50 then 100, the first entered row takes the 50 row and the second takes the 100 row.
        /// </summary>
        private IEnumerable<AccountingRowAccount> GetCompletions(AccountingCircle toComplete, AccountingCircle completed)
        {
            var accountingRows = new List<AccountingCircleRow>();
            var completions = new List<AccountingRowAccount>();
            foreach (AccountingCircleRow accountingRow in completed.GetAccountingRows())
            {
                var accountingRowToComplete = GetAccountingRowToComplete(toComplete, accountingRow, accountingRows.ToArray());
                if (accountingRowToComplete != null)
                {
                    completions.AddRange(Complete(accountingRowToComplete, accountingRow, AccountingSide.Debit));
                    completions.AddRange(Complete(accountingRowToComplete, accountingRow, AccountingSide.Credit));
                    accountingRows.Add(accountingRowToComplete);
                }
            }
            return completions;
        }

        /// <summary>
        /// The row of the circle to complete that the completed row (as entered in the form) stands
        /// for: not yet matched, with the same main accounts on both sides and the same amount; a row
        /// with the same main accounts is taken when no amount matches. Null when none fits or there
        /// is no circle to complete.
        /// </summary>
        private static AccountingCircleRow GetAccountingRowToComplete(AccountingCircle toComplete, AccountingCircleRow completed, AccountingCircleRow[] matched)
        {
            if (toComplete == null)
            {
                return null;
            }
            // Split rows are never candidates.
            var candidates = toComplete.GetAccountingRows().Cast<AccountingCircleRow>()
                .Where(r => !matched.Contains(r) && !r.IsSplit
                            && r.DebitAccount == completed.DebitAccount && r.CreditAccount == completed.CreditAccount)
                .ToList();
            return candidates.FirstOrDefault(r => r.Amount == completed.Amount) ?? candidates.FirstOrDefault();
        }

        private AccountingCircle[] GetDuplicates(AccountingCircle accountingCircle)
        {
            // Compares only against the cached candidates and makes no new query.
            return _candidatesForDuplicates.Where(candidate => IsDuplicate(accountingCircle, candidate)).ToArray();
        }

        private string GetQuestionTextBookDuplicateDraft(AccountingCircle[] duplicates)
        {
            var stringBuilder = new StringBuilder();
            // A single duplicate uses the singular opening. Otherwise the count is formatted into
            // the plural text.
            var single = duplicates.IsSingle();
            stringBuilder.AppendLine(single
                ? Properties.Resources.QuestionTextDuplicateDraftStart
                : string.Format(Properties.Resources.QuestionTextDuplicatesDraftStart, duplicates.Length));
            stringBuilder.AppendLine(Properties.Resources.QuestionTextDuplicatesPartEquals);
            stringBuilder.AppendLine();
            foreach (var duplicate in duplicates)
            {
                // Drafts are listed by document number. The real-data text lists journals instead.
                stringBuilder.AppendLine(
                    Lib.Properties.Resources.DisplayNameDocumentNumber + ": " + duplicate.DocumentNumber + " " +
                    string.Format(Properties.Resources.DetailPartBookedBy, duplicate.UserCreation.Name) + " " +
                    string.Format(Properties.Resources.DetailPartBookedDate,
                        duplicate.TimeCreation.ToString("F")) + ".");
            }
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Properties.Resources.QuestionTextDuplicateDraftEnd);
            return stringBuilder.ToString();
        }

        private string GetQuestionTextBookDuplicateRealData(AccountingCircle[] duplicates)
        {
            var stringBuilder = new StringBuilder();
            var single = duplicates.IsSingle();
            stringBuilder.AppendLine(single
                ? Properties.Resources.QuestionTextDuplicateRealDataStart
                : string.Format(Properties.Resources.QuestionTextDuplicatesRealDataStart, duplicates.Length));
            stringBuilder.AppendLine(Properties.Resources.QuestionTextDuplicatesPartEquals);
            stringBuilder.AppendLine();
            foreach (var duplicate in duplicates)
            {
                stringBuilder.AppendLine(
                    Lib.Properties.Resources.DisplayNameJournal + ": " + duplicate.Journal + " " +
                    string.Format(Properties.Resources.DetailPartBookedBy, duplicate.UserCreation.Name) + " " +
                    string.Format(Properties.Resources.DetailPartBookedDate,
                        duplicate.TimeCreation.ToString("F")) + ".");
            }
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Properties.Resources.QuestionTextDuplicateRealDataEnd);
            return stringBuilder.ToString();
        }

        private string GetQuestionTextResolveDraftPartially(AccountingCircle accountingCircle)
        {
            // Formats the pending draft's amount and the entered amount with the default unit. It
            // relies on _pendingDraftToResolve being set, which BookRealData checks before asking.
            var accountingUnit = PluginModelFacade.Default<IAccountingUnit>();
            return string.Format(Properties.Resources.BookDraftQuestionText,
                accountingUnit.ToString(_pendingDraftToResolve.Amount),
                accountingUnit.ToString(accountingCircle.Amount));
        }

        private void InitSubtotals(FormEnterAccountingCircle form)
        {
            // Runs on the thread pool so opening the form is not delayed. Failures are only
            // traced, and the subtotals then stay empty.
            ThreadPool.QueueUserWorkItem(a =>
            {
                try
                {
                    using (var scope = new TransactionScope())
                    {
                        _queries = new List<QueryByDateParameter>();
                        var clients = PluginModelFacade.GetAvailable<IMandatoryClient>();
                        foreach (var client in clients)
                        {
                            // Null assessment with dates from today to the maximum gives one
                            // open-ended query per client.
                            var query = new QueryByDateParameter(client, null, TransactionDataEnum.Both, DateTime.Today, DateTime.MaxValue);
                            _queries.Add(query);
                        }
                        _result = new FullBalanceResult(_queries);
                        SetBalances(form);
                        scope.Complete();
                    }
                }
                catch (Exception e2)
                {
                    Trace.WriteLine(e2);
                }
            });
        }

        private void InvokeBookingPipe(AccountingCircle accountingCircle)
        {
            // The pipes run synchronously on the UI thread of the MDI parent, even when called
            // from the save callback thread.
            PluginMdi.MdiParent.Invoke(new MethodInvoker(delegate
            {
                PluginBookPipeInvoker.InvokePipes(accountingCircle);
            }));
        }

        private bool IsDuplicate(AccountingCircle @new, AccountingCircle existing)
        {
            // In draft mode, the draft being replaced is never treated as a duplicate of its own
            // replacement.
            if (_isDraftMode && _pendingDraftToReplace != null && _pendingDraftToReplace.Id == existing.Id)
            {
                return false; // Entwurf gerade überschreiben ist kein Duplikat.
            }
            return new AccountingCircleComparator().AreEqualCompareExtended(@new, existing);
        }

        private void ProcessDynamicBranchRules(Rule[] rules)
        {
            // Rules are saved only when there are any. The supporter is cleared in every case.
            if (rules.Any())
            {
                PluginModelFacade.Save(rules);
            }
            _dynamicBranchRuleSupporter.Clear();
        }

        /// <summary>
        /// The finally block clears the state and the form on every path, including the early
        /// returns after warnings.
        /// </summary>
        private void BookCompletion(AccountingCircle accountingCircle, FormEnterAccountingCircle form)
        {
            try
            {
                // With no pending completion, GetCompletions returns nothing, because no target
                // row is found. Otherwise it has already added the missing accounts to the pending
                // circle's rows.
                var completions = GetCompletions(_pendingCompletion, accountingCircle).ToArray();
                if (_pendingCompletion == null)
                {
                    MessageBox.Show(Properties.Resources.MessageTextMissingPendingCompletion, Properties.Resources.BookCompletionCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (completions.None())
                {
                    MessageBox.Show(Properties.Resources.MessageTextMissingCompletion, Properties.Resources.BookCompletionCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The booked rules are saved before the completions are booked.
                ProcessDynamicBranchRules(_dynamicBranchRuleSupporter.GetBookedRules(accountingCircle).ToArray());
                PluginTransactionDataFacade.BookCompletion(completions);
            }
            finally
            {
                ClearDependencies(form);
                form.Clear(true);
            }
        }

        private void BookDraft(AccountingCircle accountingCircle, FormEnterAccountingCircle form)
        {
            // If the user declines a duplicate, nothing is saved and the form keeps its entry.
            if (!CanBookIfDuplicate(accountingCircle, form))
            {
                return;
            }
            try
            {
                // GetDuplicates already excludes the draft being replaced. If other duplicates
                // were accepted, the replace request is dropped, so SaveAsync saves a new draft
                // and deletes nothing.
                if (GetDuplicates(accountingCircle).Any())
                {
                    _pendingDraftToReplace = null;
                }
                SaveAsync(accountingCircle, form, true);
            }
            finally
            {
                ClearDependencies(form);
                // ClearDependencies resets draft mode to false. Setting it again keeps the next
                // entry in draft mode.
                _isDraftMode = true;
                form.Clear(false);
            }
        }

        /// <summary>
        /// Books the entered circle as real data and, when a draft is to be resolved, resolves that
        /// draft fully or partially. A partially resolved draft gets a reduced copy saved as a new
        /// draft.
        /// </summary>
        private void BookRealData(AccountingCircle accountingCircle, FormEnterAccountingCircle form)
        {
            if (!CanBookIfDuplicate(accountingCircle, form))
            {
                return;
            }
            try
            {
                var draftResolved = false;
                var draftResolveError = false;
                AccountingCircle draftResolvedAccountingCircle = null;
                // Partial resolution is asked first. A full resolution is handled in the else
                // branch.
                if (_pendingDraftToResolve != null && accountingCircle.ResolveDraftPartially(_pendingDraftToResolve))
                {
                    var dialogResult = AskResolveDraftPartially(accountingCircle);
                    draftResolved = dialogResult == DialogResult.Yes;
                    var stayAsNewDraft = dialogResult == DialogResult.No;
                    if (draftResolved)
                    {
                        // Builds a copy of the draft that becomes the remaining draft after the
                        // entered amounts are subtracted.
                        draftResolvedAccountingCircle = AccountingCircleCreator.CreateFrom(_pendingDraftToResolve, new AccountingCircleCreationOptions(PluginAuth.Current));
                        foreach (var accountingRow in accountingCircle.GetAccountingRows().WhereNot(r => r.IsSplit)) // keine Split-Zeilen!
                        {
                            var subtract = draftResolvedAccountingCircle.GetAccountingRows().FirstOrDefault(r => // Nettowerte weiter reduzieren muss möglich sein!
                                r.Books(accountingRow.DebitAccount, AccountingSide.Debit) &&
                                r.Books(accountingRow.CreditAccount, AccountingSide.Credit) &&
                                r.Amount - accountingRow.Amount >= 0)
                                ??
                                draftResolvedAccountingCircle.GetAccountingRows().FirstOrDefault(r =>
                                r.Books(accountingRow.DebitAccount, AccountingSide.Debit) &&
                                r.Books(accountingRow.CreditAccount, AccountingSide.Credit) &&
                                r.Amount > 0); // So muss es auch möglich sein. Ergebnis <0 wird in SubtractToMinZero() abgefangen.
                            // Hinweis: Die Kaskadierung führt nicht zwingend zum richtigen Ergebnis. 
                            //          Ergebniskonsistenz ist nur gewährleistet wenn die Netto-Reduktion für jede Position gemacht wird, in denen das Konto vorkommt. 
                            if (subtract == null)
                            {
                                continue;
                            }
                            // For example, a draft row of 300 on the same debit and credit
                            // accounts minus a booked row of 120 leaves 180.
                            subtract.SubtractToMinZero(accountingRow.Amount, accountingRow.Quantity);
                        }
                        // The copy is validated with the user's right to book locked data. An
                        // invalid remainder is reported and not saved.
                        var validator = new AccountingCircleBookingValidator(true, PluginAuth.Access("accounting/book_locked"));
                        if (validator.Validate(new List<AccountingCircle>(1) { draftResolvedAccountingCircle }).IsAnyError)
                        {
                            MessageBox.Show(Properties.Resources.MessageNewDraftNotValid, Properties.Resources.BookDraftQuestionCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            draftResolveError = true;
                        }
                    }
                    // Both Yes and No tie the draft to the entered document number and register it
                    // as expected with draft management. Cancel skips this.
                    if (draftResolved || stayAsNewDraft)
                    {
                        SynchronizePendingDraftDocumentNumber(accountingCircle);
                        PluginManageDraft.SetExpected(_pendingDraftToResolve);
                    }
                }
                else if (_pendingDraftToResolve != null && accountingCircle.ResolveDraft(_pendingDraftToResolve))
                {
                    SynchronizePendingDraftDocumentNumber(accountingCircle);
                    PluginManageDraft.SetExpected(_pendingDraftToResolve);
                }
                // Starts the save and returns at once. The finally block then clears the pending
                // fields while the save is still running.
                SaveAsync(accountingCircle, form, false);
                // The reduced copy is saved as a draft only after a Yes answer and a valid
                // validation.
                if ((_pendingDraftToResolve != null) && draftResolved && (!draftResolveError))
                {
                    PluginTransactionDataFacade.Draft(draftResolvedAccountingCircle);
                }
            }
            finally
            {
                ClearDependencies(form);
                form.Clear(false);
            }
        }

        /// <summary>
        /// Saves a circle as a draft or as real data on a delegate run asynchronously, and reports
        /// the outcome to the form from the callback.
        /// </summary>
        private void SaveAsync(AccountingCircle accountingCircle, FormEnterAccountingCircle form, bool isDraft)
        {
            var success = false;
            Exception exception = null;
            // The replace request and the booked rules are copied into locals because the caller's
            // finally block clears the fields before the worker runs.
            var draftToReplace = _pendingDraftToReplace;
            AccountingCircle draftToDelete = null;
            if (draftToReplace != null)
            {
                // A copy with the old draft's id and source reference, used to delete that draft
                // and to remove it from the form.
                draftToDelete = AccountingCircleCreator.CreateFrom(draftToReplace, new AccountingCircleCreationOptions(PluginAuth.Current));
                draftToDelete.Id = draftToReplace.Id;
                draftToDelete.Source.Id = "8A13CC12-307A-4935-BAB0-5AE676B97DE3";
                draftToDelete.Source.Reference = draftToReplace.Source.Reference;
            }
            var bookedDynamicBranchRules = _dynamicBranchRuleSupporter.GetBookedRules(accountingCircle).ToArray();
            MethodInvoker caller = new MethodInvoker(() =>
            {
                try
                {
                    ProcessDynamicBranchRules(bookedDynamicBranchRules);
                    var options = new AccountingCircleCreationOptions(PluginAuth.Current);
                    var isSaveEmptyDocumentNumberIfAutoGeneration = true;
                    if (draftToReplace != null && draftToReplace.DocumentType.AutoGeneration)
                    {
                        options.DocumentNumber = draftToReplace.DocumentNumber;
                        isSaveEmptyDocumentNumberIfAutoGeneration = false;
                    }
                    var ac = AccountingCircleCreator.CreateFrom(accountingCircle, options);
                    // Every row is given the circle's creation time so the rows and the circle
                    // carry one timestamp.
                    var dt = ac.TimeCreation;
                    foreach (var ar in ac.GetAccountingRows())
                    {
                        ar.TimeCreation = dt;
                    }
                    if (isDraft)
                    {
                        if (isSaveEmptyDocumentNumberIfAutoGeneration)
                        {
                            PluginTransactionDataFacade.Draft(ac);
                        }
                        else
                        {
                            PluginTransactionDataFacade.DraftUseExistingDocumentNumberIfAutoGeneration(ac);
                        }
                        if (draftToDelete != null)
                        {
                            PluginTransactionDataSinkDynamicData.Delete(draftToDelete);
                        }
                    }
                    else
                    {
                        PluginTransactionDataFacade.Book(ac);
                    }
                    // The callback then works with the created copy rather than the entered
                    // circle.
                    accountingCircle = ac;
                    success = true;
                }
                catch (Exception e)
                {
                    exception = e;
                    Trace.WriteLine(e.ToString());
                }
            });
            // Errors are caught inside the delegate, so EndInvoke completes normally and success
            // decides between error and success handling.
            caller.BeginInvoke(ar =>
            {
                caller.EndInvoke(ar);
                if (!success)
                {
                    ShowBookError(form, exception, accountingCircle);
                    return;
                }
                // Booking pipes run only for a persisted circle.
                if (accountingCircle.IsPersisted)
                {
                    InvokeBookingPipe(accountingCircle);
                }
                ShowBookSuccess(form, accountingCircle, draftToDelete);
            }, caller);
        }

        private void SetAccountingCirclesPossibleDuplicates(IMandatoryClient mandatoryClient, Assessment assessment, string documentNumber)
        {
            var q = new QueryByDocumentNumberParameter(mandatoryClient, new[] { documentNumber });
            // In draft mode the candidates are drafts. Otherwise they are booked circles with the
            // document number, matching the assessment (null means any) and not cancellations.
            var accountingCircles = _isDraftMode
                ? GetAccountingCirclesDraftPossibleDuplicates(mandatoryClient, assessment, documentNumber)
                : PluginTransactionDataFacade.GetAccountingCircles(q).Where(
                    candidate => (assessment == null || candidate.Assessment == assessment) && !candidate.IsCancelation).ToArray();
            // Storing the candidates and clearing the flag together ends the wait in
            // CheckForDuplicate.
            lock (_candidatesForDuplicates)
            {
                _candidatesForDuplicates = accountingCircles;
                _checkForDuplicatesIsRunning = false;
            }
        }

        /// <summary>
        /// The flag is set on the calling thread before the task starts, so a booking that follows
        /// at once already waits.
        /// </summary>
        private async void SetAccountingCirclesPossibleDuplicatesAsync(IMandatoryClient mandatoryClient, Assessment assessment, string documentNumber)
        {
            _checkForDuplicatesIsRunning = true;
            await Task.Run(() => SetAccountingCirclesPossibleDuplicates(mandatoryClient, assessment, documentNumber));
        }

        private void SetBalances(FormEnterAccountingCircle form)
        {
            // For each client query, the fetched balances are stored in the result and their
            // simple balances are pushed to the form on its UI thread.
            foreach (var query in _queries)
            {
                var balances= PluginTransactionDataFacade.GetFullBalances(query);
                _result.AddBalances(query, balances);
                form.Invoke(new MethodInvoker(() => form.Set(balances.Select(b => b.GetSimpleBalance()).WhereNotNull())));
            }
        }

        private void ShowBookError(FormEnterAccountingCircle form, Exception ex, AccountingCircle accountingCircle)
        {
            // The exception is reported before the user is asked anything.
            PluginReportException.AskThenReport(ex);
            if (CanInvoke(form))
            {
                form.Invoke(new MethodInvoker(delegate
                {
                    // A retry reselects the circle in the form so the entry can be booked again.
                    if (MessageBox.Show(form, Properties.Resources.BookRetryAfterErrorText, Properties.Resources.BookErrorCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        form.Select(accountingCircle);
                    }
                }));
                return;
            }
            // Without a usable form, only a message with the circle and the error text is shown.
            MessageBox.Show(string.Format(Properties.Resources.BookErrorWithoutRetryText, accountingCircle, ex.Message), Properties.Resources.BookErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void ShowBookSuccess(FormEnterAccountingCircle form, AccountingCircle accountingCircle, AccountingCircle draftToDelete)
        {
            // Nothing is shown when the form is already closed.
            if (CanInvoke(form))
            {
                try
                {
                    form.Invoke(new MethodInvoker(delegate
                    {
                        // When a draft was replaced, the form swaps the old draft for the new
                        // circle. Otherwise the circle is simply added.
                        if (draftToDelete != null)
                        {
                            form.AddAndRemoveDraftAfterEdit(accountingCircle, draftToDelete);
                        }
                        else
                        {
                            form.Add(accountingCircle);
                        }
                    }));
                    UpdateBalances(form, accountingCircle);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e);
                }
            }
        }

        private void ShowDuplicates(AccountingCircle accountingCircle)
        {
            // Looks the duplicates up again from the cached candidates and shows them without
            // waiting, captioned with the document number.
            PluginAccountingCircles.ShowAsync(GetDuplicates(accountingCircle), string.Format(Properties.Resources.DetailTextShowDuplicates, accountingCircle.DocumentNumber));
        }

        private void SynchronizePendingDraftDocumentNumber(AccountingCircle accountingCircle)
        {
            // Only a changed document number adds a new data entry to the draft.
            if (_pendingDraftToResolve.DocumentNumber != accountingCircle.DocumentNumber)
            {
                var documentNumber = accountingCircle.DocumentNumber;
                if (accountingCircle.DocumentType.AutoGeneration)
                {
                    documentNumber = "#&#";
                }
                var current = _pendingDraftToResolve.GetLast();
                // The new entry copies the draft's last dates, text and memo and changes only the
                // document number.
                _pendingDraftToResolve.Add(new AccountingCircleData(current.AccountingDate, current.DocumentDate, documentNumber, current.Text, current.Memo, PluginAuth.Current));
            }
        }

        private void UpdateBalances(FormEnterAccountingCircle form, AccountingCircle accountingCircle)
        {
            // Adds the booked circle's own balances to every query's accumulated result instead of
            // querying again, then pushes all simple balances to the form.
            foreach (var query in _queries)
            {
                _result.AddBalances(query, accountingCircle.GetFullBalances(query));
            }
            form.Invoke(new MethodInvoker(() => form.Set(_result.Select(b => b.GetSimpleBalance()).WhereNotNull())));
        }
    }
}
