/*
 * Backs the payment management form. It loads a mandatory client's balances, banking accounts,
 * bank movements and open payment instructions on a background worker and hands them to the form,
 * and it saves, deletes, joins and exports instructions when the form asks. Rights under the
 * payment access paths decide whether the form may edit, allocate, accept and execute. Executing
 * groups the accepted rows by main account, target bank contact and source account. Groups that
 * need joining are merged into one joining instruction with its own open item and booking, and the
 * export then reports failed and skipped entries in message boxes. While the form is open,
 * bookings put their open items into a locked cache, and later-created instructions for those open
 * items are pushed into the form; Prepare attaches the handlers and runs the first refresh,
 * UnPrepare detaches them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.Connectors.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;

namespace BellaZo.Payment.Management
{
    public sealed class PluginManagement : PluginFunctionForm<FormManagement>
    {
        /// <summary>
        /// Open items from recent bookings that still wait for their instruction to be created.
        /// CacheBookedOpenItems writes to it, and ObserveCreatedInstruction reads and empties it,
        /// so both lock on the list itself. An item stays here until an instruction for its open
        /// item appears.
        /// </summary>
        private readonly List<IOpenItemAccount> _cachedOpenItemsAfterBooking = new List<IOpenItemAccount>();

        public PluginManagement()
        {
            Caption = Properties.Resources.Caption;
            AccessPath = "payment";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;

            MenuPathBase = "/e_payment";
            MenuCaptionBase = Properties.Resources.PaymentList;
            MenuPath = "/e_payment/payment";

            // Only one form instance is allowed, and the event handlers rely on this when they
            // fetch the form with GetForms().SingleOrDefault(), which throws if more than one
            // exists.
            MultipleForms = false;
            HelpTopic = "415.html";
        }

        [Requirement] public IPluginBankingFacade       PluginBankingFacade       { get; set; }
        [Requirement] public IPluginContactFacade       PluginContactFacade       { get; set; }
        [Requirement] public IPluginOpenItemBalances    PluginOpenItemBalances    { get; set; }
        [Requirement] public IPluginServiceCreateOpenItem PluginServiceCreateOpenItem { get; set; }
        [Requirement] public IPluginTransactionDataFacade PluginTransactionDataFacade { get; set; }
        [Requirement] public IPluginTransactionRepeater PluginTransactionRepeater { get; set; }

        public override void Start()
        {
            // Subscribed once when the plugin starts. The handler only acts while a form exists
            // and can be accessed.
            PluginTransactionDataFacade.Booked += PluginTransactionDataFacade_Booked;
        }

        protected override void DefineAccess()
        {
            DefineAccess("payment/1_edit",
                Properties.Resources.AccessCaptionEdit,
                Properties.Resources.AccessDescriptionEdit,
                (f, a) => f.AllowEdit = a);

            DefineAccess("payment/2_allocate",
                Properties.Resources.AccessCaptionAllocate,
                Properties.Resources.AccessDescriptionAllocate,
                (f, a) => f.AllowAllocate = a);

            DefineAccess("payment/3_accept",
                Properties.Resources.AccessCaptionAccept,
                Properties.Resources.AccessDescriptionAccept,
                (f, a) => f.AllowAccept = a);

            // Unlike the other three rights, the execute right ignores the granted flag a and
            // recomputes it through GetAccessExecute, since execution can also come from the
            // accept right.
            DefineAccess("payment/4_execute",
                Properties.Resources.AccessCaptionExecute,
                Properties.Resources.AccessDescriptionExecute,
                (f, a) => f.AllowExecute = GetAccessExecute());
        }

        protected override void Prepare(FormManagement form)
        {
            // The form offers every available mandatory client; UpdateForm loads nothing until one
            // is selected.
            form.AddRange(PluginModelFacade.GetAvailable<IMandatoryClient>());

            form.Closed += Form_Closed;
            form.Closing += Form_Closing;
            form.DemandSave += Form_DemandSave;
            form.DemandUpdate += Form_DemandUpdate;
            form.DemandExecute += Form_DemandExecute;

            form.AllowEdit = PluginAuth.Access("payment/1_edit");
            form.AllowAllocate = PluginAuth.Access("payment/2_allocate");
            form.AllowAccept = PluginAuth.Access("payment/3_accept");
            form.AllowExecute = GetAccessExecute();

            // New instructions are reported through this observer, which only forwards those whose
            // open item was cached after a booking.
            PluginModelFacade.ObserveCreated<Instruction>(ObserveCreatedInstruction);

            // Banking accounts and instruction orders are loaded before the first refresh, whose
            // worker reads the available banking accounts.
            AssureRequiredDataLoaded();

            // First refresh without an export result, so no rows are marked as skipped.
            UpdateForm(form, null);
        }

        private bool GetAccessExecute()
        {
            if (PluginAuth.Current.IsAdmin)
                return true; //den Master darf nichts davon abhalten

            // If at least one non-admin user holds the execute right, that right is required;
            // otherwise the accept right is enough. Example: while nobody has payment/4_execute, a
            // user with payment/3_accept may execute; once any user is given payment/4_execute,
            // this user needs it too.
            return PluginAuth.AccessAnyUserIgnoreAdmin("payment/4_execute")
                ? PluginAuth.Access("payment/4_execute")
                : PluginAuth.Access("payment/3_accept");
        }

        protected override void UnPrepare(FormManagement form)
        {
            // Reverses Prepare. Removing a handler that Form_Closed already removed has no effect
            // in C#, so this may run after the form has closed.
            PluginModelFacade.RemoveObserver<Instruction>(ObserveCreatedInstruction);

            form.DemandExecute -= Form_DemandExecute;
            form.DemandUpdate -= Form_DemandUpdate;
            form.DemandSave -= Form_DemandSave;
            form.Closing -= Form_Closing;
            form.Closed -= Form_Closed;
        }

        private void AssureRequiredDataLoaded()
        {
            PluginModelFacade.Load<BankingAccount>();
            PluginModelFacade.Load<InstructionOrder>();
        }

        /// <summary>
        /// Books the joining circle, then stores an AccountData entry for the new open item. Its
        /// purpose is the smallest journal number of the circle passed through LeftMax(22), its
        /// note is the joining instruction's purpose, and its terms start comes from
        /// FindTermsStart.
        /// </summary>
        private void BookJoiningCircle(InstructionJoin join)
        {
            PluginTransactionDataFacade.Book(join.JoiningCircle);

            string purpose = join.JoiningCircle.GetJournalNumbers().Min().ToString().LeftMax(22);
            string note = join.JoiningInstruction.Purpose;

            // A note of 101 characters or more is shortened to its LeftMax(96) part followed by a
            // space and three dots. A note of 100 characters or fewer stays unchanged.
            if (note.Length > 100)
                note = note.LeftMax(96) + " ...";

            DateTime termsStart = FindTermsStart(join);

            var accountData = new AccountData(join.OpenItem, purpose, note, Properties.Resources.TextAutomaticOffseting, termsStart, join.OpenItem.MainAccount.Category, SubtotalCondition.Normal);
            PluginModelFacade.Save(accountData);
        }

        /// <summary>
        /// Adds each open item of the booked circles to the cache at most once, even when several
        /// circles share it, so one Remove in ObserveCreatedInstruction clears it.
        /// </summary>
        private void CacheBookedOpenItems(IEnumerable<AccountingCircle> accountingCircles)
        {
            // The circles are read before the lock is taken, so the lock covers only the list
            // changes.
            var openItems = accountingCircles.SelectMany(c => c.GetOpenItems()).ToList();

            lock (_cachedOpenItemsAfterBooking)
            {
                foreach (var openItem in openItems)
                    if (!_cachedOpenItemsAfterBooking.Contains(openItem))
                        _cachedOpenItemsAfterBooking.Add(openItem);
            }
        }

        private static Instruction CreateInstruction(RowArgsBalance args)
        {
            // The uid of the row's current instruction is carried over, so saving an allocation
            // again keeps its DTA uid. A row with no instruction, or one with a blank uid, gets a
            // fresh uid.
            return new Instruction(args.OpenItem, args.Mandate, args.Date, args.Clearing, args.Paying, args.Target, args.Source, GetDtaUid(args.Instruction), args.Accepted);
        }

        private static string GetDtaUid(Instruction instruction)
        {
            if (instruction == null || string.IsNullOrWhiteSpace(instruction.Uid))
                return UtilSubsembly.CreateDtaUid();

            return instruction.Uid;
        }

        private static string CreateMessageFailed(List<ExportInfo> failed)
        {
            // A single entry gets its own wording. Any other count goes to the grouped text;
            // Execute only calls this with at least one entry.
            return failed.IsSingle() ?
                CreateMessageFailedSingleInstruction(failed.Single()) :
                CreateMessageFailedMultipleInstructions(failed);
        }

        private static string CreateMessageFailedMultipleInstructions(List<ExportInfo> failed)
        {
            // Entries are grouped by error text. Because string.Empty + e.Error turns a null error
            // into an empty string, null and empty errors fall into one group. Example: three
            // failures, two with the same error and one with none, give a header for 3 followed by
            // two blocks, each listing its instructions one per line.
            string text = string.Format(Properties.Resources.MessageTextInstructionsFailed, failed.Count) + Environment.NewLine;
            var group = failed.GroupBy(e => string.Empty + e.Error);

            foreach (var g in group)
            {
                text += Environment.NewLine + Properties.Resources.TextFailedError + Environment.NewLine + g.Key +
                    Environment.NewLine + Environment.NewLine + Properties.Resources.TextInstructions + ": " + Environment.NewLine;

                // Appends the string form of each instruction in the group, one per line, to the
                // text built so far.
                text = g.Select(e => e.Instruction).Aggregate(text, (current, instruction) => current + instruction + Environment.NewLine);
            }

            return text;
        }

        private static string CreateMessageFailedSingleInstruction(ExportInfo failed)
        {
            string text = Properties.Resources.MessageTextInstructionFailed + Environment.NewLine + failed.Instruction;

            // Without an error text, only the header and the instruction are shown.
            if (string.IsNullOrEmpty(failed.Error))
                return text;

            return text + Environment.NewLine + Environment.NewLine + Properties.Resources.TextFailedError + Environment.NewLine + failed.Error;
        }

        private static string CreateMessageSkipped(List<ExportInfo> skipped)
        {
            return skipped.IsSingle() ?
                CreateMessageSkippedSingleInstruction(skipped.Single()) :
                CreateMessageSkippedMultipleInstructions(skipped);
        }

        private static string CreateMessageSkippedMultipleInstructions(List<ExportInfo> skipped)
        {
            string text = string.Format(Properties.Resources.MessageTextInstructionsSkipped, skipped.Count) + Environment.NewLine;
            // Grouped the same way as the failed entries, but each group's reason goes on the
            // header line rather than on a line of its own.
            var groupingByReason = skipped.GroupBy(e => string.Empty + e.Error);

            foreach (var g in groupingByReason)
            {
                text += Environment.NewLine + Properties.Resources.TextSkippedReason + " " + g.Key + Environment.NewLine;
                text = g.Select(e => e.Instruction).Aggregate(text, (current, instruction) => current + instruction + Environment.NewLine);
            }

            return text;
        }

        private static string CreateMessageSkippedSingleInstruction(ExportInfo skipped)
        {
            string text = Properties.Resources.MessageTextInstructionSkipped + Environment.NewLine + skipped.Instruction;

            // A reason that is empty or only whitespace is left out.
            if (string.IsNullOrWhiteSpace(skipped.Error))
                return text;

            return text + Environment.NewLine + Environment.NewLine + Properties.Resources.TextSkippedReason + Environment.NewLine + skipped.Error;
        }

        private ExportResult Execute(FormManagement form)
        {
            // Accepted rows are split. Groups that need and allow joining are merged first, and
            // every other group's instructions are exported unchanged.
            var accepted = GetGroups(form.GetAccepted()).ToList();
            var toJoin = accepted.Where(g => g.JoiningIsNescessaryAndPossible).ToList();
            var notToJoin = accepted.Except(toJoin).SelectMany(g => g.Instructions).ToList();

            if (toJoin.Any())
            {
                // TryJoin returns an empty list when its progress dialog reports failure. Execute
                // then stops with null and exports nothing, not even the groups that needed no
                // join.
                var notJoined = TryJoin(toJoin).ToList();

                if (!notJoined.Any())
                    return null;

                // Joined groups are exported through their joining instructions, alongside the
                // instructions that were not joined.
                notToJoin.AddRange(notJoined);
            }

            // A null result makes UpdateForm refresh without skipped markings.
            if (notToJoin.None())
                return null;
            
            // The export outcome is split three ways. Failures and skips each get their own
            // message box when present, and an information box appears when nothing succeeded,
            // including when everything failed.
            var result = PluginBankingFacade.Export(notToJoin);
            var failed = result.GetFailed().ToList();
            var skipped = result.GetSkipped().ToList();
            var succeeded = result.GetSucceeded().ToList();

            if (failed.Any())
                MessageBoxEx.Show(CreateMessageFailed(failed), Properties.Resources.CaptionFailedInstructions, MessageBoxButtons.OK, MessageBoxIcon.Error);

            if (skipped.Any())
                MessageBox.Show(CreateMessageSkipped(skipped), Properties.Resources.CaptionSkippedInstructions, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            
            if (!succeeded.Any())
                MessageBox.Show(Properties.Resources.MessageTextNotAnySucceededInstruction, Properties.Resources.CaptionNotAnySucceededInstruction, MessageBoxButtons.OK, MessageBoxIcon.Information);
            
            // The result is returned even after failures, so the refresh can mark the skipped
            // instructions.
            return result;
        }

        private static DateTime FindTermsStart(InstructionJoin join)
        {
            // Collects the distinct terms start dates of the joined open items. If all of them
            // share day A, that day is used; if one has day A and another day B, today is used.
            var terms = join.JoinedInstructions.Select(i => i.OpenItem).Select(op => op.TermsStart).Distinct().ToList();
            return terms.IsSingle() ? terms.Single() : DateTime.Today;
        }

        private static IEnumerable<InstructionGroup> GetGroups(IEnumerable<RowArgsBalance> accepted)
        {
            // Rows are nested by main account, then target bank contact, then source account, and
            // one InstructionGroup is yielded for each distinct triple. Example: rows (A,T1,S1),
            // (A,T1,S1) and (A,T2,S1) give two groups, and the first holds two rows. The iterator
            // is lazy, so the grouping runs when Execute calls ToList.
            Func<RowArgsBalance, BankContact> sameAccountBank  = (RowArgsBalance args) => args.Target;
            Func<RowArgsBalance, IMainAccount> sameClientBank = (RowArgsBalance args) => args.Source;
            var byMainAccount = accepted.GroupBy(args => args.MainAccount);

            foreach (var mainAccountGroup in byMainAccount)
            {
                var byTarget = mainAccountGroup.GroupBy(sameAccountBank);

                foreach (var targetGroup in byTarget)
                {
                    var bySource = targetGroup.GroupBy(sameClientBank);

                    foreach (var sourceGroup in bySource)
                    {
                        var account = mainAccountGroup.Key;
                        var accountBank = targetGroup.Key;
                        var clientBank = sourceGroup.Key;
                        var inner = new InstructionGroup(account, clientBank, accountBank);

                        inner.AddRange(sourceGroup);
                        yield return inner;
                    }
                }
            }
        }

        private Instruction[] GetInstructions(IMandatoryClient mandatoryClient, out Instruction[] ominous)
        {
            // Unlike the list built in UpdateForm, this one keeps locked banking accounts, so
            // instructions whose source account is locked still pass the filter below.
            var bankingAccounts = PluginModelFacade.GetAvailable<BankingAccount>()
                .Where(ba => ba.Account.MandatoryClient == mandatoryClient).ToArray();

            PluginModelFacade.Load<Instruction>();
            
            // Keeps the client's unbooked instructions whose source account is not deleted and
            // belongs to one of the client's banking accounts.
            var source =
                from i in PluginModelFacade.GetAvailable<Instruction>()
                where i.OpenItem.MandatoryClient == mandatoryClient
                && !i.Booked
                && !i.Source.IsDeleted
                && bankingAccounts.Any(ba => ba.Account == i.Source)
                select i;

            // Materialized once, so the grouping and the Except below work on the same set.
            var filtered = source.ToArray();

            // Keeps only the instruction with the highest Id for each open item; the older ones
            // are returned through ominous. Example: ids 5 and 9 on one open item give 9 as the
            // result and 5 as ominous.
            var newest =
                from instructions in
                    from i in filtered
                    group i by i.OpenItem
                select Newest(instructions);

            var result = newest.ToArray();
            
            ominous = filtered.Except(result).ToArray();
            return result;
        }

        private static bool IsAvailable(FormManagement form)
        {
            // A form counts as available only when it exists and CanAccess is true; callers do
            // nothing otherwise.
            return form != null && form.CanAccess;
        }

        private List<InstructionJoin> Join(IPluginTransactionRepeater repeater, IEnumerable<InstructionGroup> toJoin)
        {
            var result = new List<InstructionJoin>();

            try
            {
                foreach (var group in toJoin)
                {
                    // One progress step per group, matching the ProgressMax that TryJoin sets to
                    // the group count.
                    repeater.ReportProgress(1, Properties.Resources.ProgressTextConsolidateInstructions);
                    result.Add(Join(group));
                }
            }
            catch
            {
                // If any join throws, each finished join whose open item is still among its main
                // account's available open items has its rule deleted, and then the exception is
                // rethrown. Single requires exactly one rule on each such open item.
                foreach (var join in result)
                {
                    if (join.OpenItem.MainAccount.GetAvailableOpenItems().Contains(join.OpenItem))
                    {
                        var rule = join.OpenItem.GetRules().Single(); 
                        rule.Delete(rule.UserCreation);
                    }
                }

                throw;
            }

            return result;
        }

        private InstructionJoin Join(InstructionGroup group)
        {
            // The new joining is created with the default accounting unit, the default document
            // type and the current user.
            var unit = PluginModelFacade.Default<IAccountingUnit>();
            var type = PluginModelFacade.Default<IDocumentType>();
            var join = new InstructionJoin(unit, type, PluginAuth.Current, group);

            // The steps run in order. First the open item and its rule are saved, then the joining
            // instruction replaces the joined instructions, and last the joining circle is booked
            // and its AccountData written.
            SaveOpenItem(join);
            ReplaceJoinedInstructionsByJoining(join);
            BookJoiningCircle(join);
            return join;
        }

        private static Instruction Newest(IEnumerable<Instruction> instructions)
        {
            // OrderBy is a stable sort, so among equal Ids the last one in input order wins.
            // Groups from GetInstructions are never empty, so Last always finds an element.
            return instructions.OrderBy(i => i.Id).Last();
        }

        private void ObserveCreatedInstruction(object sender, TypedEnumerableEventArgs<Instruction> e)
        {
            // Instructions are matched against the cache under the lock, and each match removes
            // its open item. Because Where runs lazily inside the loop, a second new instruction
            // for the same open item in one batch finds the item already removed and is not
            // processed. The form is updated only after the lock is released.
            var instructions = e.Enumerable.ToList();
            var form = GetForms().SingleOrDefault();
            var toProcess = new List<Instruction>();

            lock (_cachedOpenItemsAfterBooking)
            {
                foreach (var instruction in instructions.Where(instruction => _cachedOpenItemsAfterBooking.Contains(instruction.OpenItem)))
                {
                    toProcess.Add(instruction);
                    _cachedOpenItemsAfterBooking.Remove(instruction.OpenItem);
                }
            }

            foreach (var instruction in toProcess)
                ProcessInstruction(instruction, form);
        }

        private void PluginTransactionDataFacade_Booked(object sender, TypedEventArgs<IEnumerable<AccountingCircle>> e)
        {
            // Caching and refreshing run on the form's thread through Invoke. With no accessible
            // form nothing is cached, so instructions created later for these bookings are not
            // processed. If the form is already updating, the items are cached but no extra
            // refresh starts.
            var form = GetForms().SingleOrDefault();

            if (IsAvailable(form))
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    CacheBookedOpenItems(e.Argument);

                    if (form.Updating)
                        return;

                    UpdateForm(form, null);
                }));
            }
        }

        private void ProcessInstruction(Instruction instruction, FormManagement form)
        {
            // Only an accessible form is updated. The update is marshalled to the form's thread
            // when the call comes from another thread.
            if (IsAvailable(form))
            {
                if (form.InvokeRequired)
                {
                    form.Invoke(new MethodInvoker(() =>
                    {
                        UpdateInstruction(form, instruction);
                    }));
                }
                else
                {
                    UpdateInstruction(form, instruction);
                }
            }
        }

        private void ReplaceJoinedInstructionsByJoining(InstructionJoin join)
        {
            // The joined instructions are removed in one call. The joining instruction is saved
            // only when its Paying is not zero, so a zero join leaves only the deletions.
            PluginModelFacade.Delete(join.JoinedInstructions.ToArray());
            
            if (join.JoiningInstruction.Paying != 0.0m)
                PluginModelFacade.Save(join.JoiningInstruction);
        }

        /// <summary>
        /// Deletes the rejected instructions in one call and counts one progress step for each. It
        /// then builds a new Instruction for each allocated row and saves them all at once. The
        /// steps add up to rejected plus allocated, which matches the ProgressMax set in TrySave.
        /// </summary>
        private void Save(IPluginTransactionRepeater repeater, List<Instruction> rejected, List<RowArgsBalance> allocated)
        {
            if (rejected.Any())
            {
                PluginModelFacade.Delete(rejected.ToArray());
                repeater.ReportProgress(rejected.Count, Properties.Resources.ProgressTextSaveChanges);
            }
            
            foreach (var args in allocated)
            {
                repeater.ReportProgress(1, Properties.Resources.ProgressTextSaveChanges);
                // CreateInstruction reads the row's previous instruction to get its uid before
                // this assignment replaces it.
                args.Instruction = CreateInstruction(args);
            }

            if (allocated.Any())
                PluginModelFacade.Save(allocated.Select(args => args.Instruction).ToArray());
        }

        private void SaveOpenItem(InstructionJoin join)
        {
            // Saves the open item first, then takes its single available branch rule, attaches it
            // to the main account and saves it. This is the rule that Join deletes when a later
            // group fails.
            PluginModelFacade.Save(join.OpenItem);
            var rule = join.OpenItem.GetAvailableBranchRules().Single();
            join.OpenItem.MainAccount.Add(rule);
            PluginModelFacade.Save(rule);
        }

        private IEnumerable<Instruction> TryJoin(List<InstructionGroup> toJoin)
        {
            // The cloned repeater gets its own action name and a progress range of one step per
            // group.
            var repeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameJoinInstructions);
            repeater.ProgressMax = toJoin.Count;

            var joins = new List<InstructionJoin>();

            // joins is filled only when the action runs. When the dialog returns false, an empty
            // list comes back, and Execute reads that as "export nothing".
            if (repeater.StartWithProgressDialog(() => { joins = Join(repeater, toJoin); }))
                return joins.Select(j => j.JoiningInstruction).ToList();

            return new List<Instruction>();
        }

        private bool TrySave(List<Instruction> rejected, List<RowArgsBalance> allocated)
        {
            var repeater = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameSaveInstructions);
            // One step for each rejected instruction and one for each allocated row, as reported
            // in Save.
            repeater.ProgressMax = rejected.Count + allocated.Count;
            return repeater.StartWithProgressDialog(() => { Save(repeater, rejected, allocated); });
        }

        private bool TrySaveForm(FormManagement form)
        {
            // Reads the rejected and allocated rows from the form and returns whether the save
            // dialog succeeded.
            var rejected = form.GetRejected();
            var allocated = form.GetAllocated();
            return TrySave(rejected, allocated);
        }

        private void UpdateForm(FormManagement form, ExportResult result)
        {
            // With no mandatory client selected there is nothing to load.
            var mandatoryClient = form.MandatoryClient;

            if (mandatoryClient == null)
                return;

            List<SimpleBalance> mainAccountsBalances = null;
            List<SimpleBalance> openItemBalances = null;
            Dictionary<IAccount, Contact> accountContactMappings = null;
            List<BankingAccount> bankingAccounts = null;
            List<BankMovement> movements = null;
            PaymentSetting[] settings = null;
            Instruction[] instructions = null;
            // Instructions the export skipped are passed to form.Update at the end. Without a
            // result the list is empty.
            var skipped = result == null ? null : result.GetSkipped().Select(i => i.Instruction).ToList();
            var ominousInstructions = new Instruction[] { };
            // DoWork gathers the data off the UI thread into the captured locals. Only the
            // completed handler, which BackgroundWorker raises on the starting thread's context,
            // changes the form's content.
            var worker = new BackgroundWorker { WorkerReportsProgress = true };

            skipped = skipped ?? new List<Instruction>();

            worker.DoWork += (a, b) =>
            {
                worker.ReportProgress(10, Properties.Resources.ProgressTextLoadingPaymentSettings);
                
                settings = PluginModelFacade.GetAvailable<PaymentSetting>().ToArray();
                // The last setting for the client is used. If its difference settings use open
                // items but have no open item class yet, the class is ensured before the balances
                // are loaded.
                var setting = settings.LastOrDefault(s => s.MandatoryClient == mandatoryClient);

                if (setting?.Difference != null)
                {
                    if (setting.Difference.UseOpenItems && setting.Difference.OpenItemClass == null)
                        PluginServiceCreateOpenItem.EnsureOpenItemAccountClass(setting.Difference);
                }

                worker.ReportProgress(20, Properties.Resources.ProgressTextLoadingBalances);
                
                mainAccountsBalances = GetSimpleBalancesForMainAccounts(mandatoryClient).ToList();
                openItemBalances = PluginOpenItemBalances.GetOpenItemBalances(mandatoryClient).ToList();

                worker.ReportProgress(40, Properties.Resources.ProgressTextLoadingAccountInformations);
                
                accountContactMappings = PluginContactFacade.GetAvailableAccountContactMappings();

                worker.ReportProgress(50, Properties.Resources.ProgressTextLoadingMandatoryClientInformations);

                // Only unlocked banking accounts of the client are passed to the view.
                bankingAccounts = PluginModelFacade.GetAvailable<BankingAccount>()
                    .Where(ba => ba.Account.MandatoryClient == mandatoryClient && !ba.Account.IsLocked).ToList();

                worker.ReportProgress(70, Properties.Resources.ProgressTextLoadingInstructions);
                // ominousInstructions receives the older instructions for each open item, which
                // GetInstructions leaves out.
                instructions = GetInstructions(mandatoryClient, out ominousInstructions);
                movements = PluginModelFacade.Select<BankMovement>();
            };

            worker.ProgressChanged += (sender, e) =>
            {
                // Progress reports are ignored while the form has no handle, is disposed or is
                // hidden.
                if (form.IsHandleCreated && !form.IsDisposed && form.Visible)
                {
                    form.Progress = e.ProgressPercentage;
                    form.Status = (string)e.UserState;
                }
            };

            worker.RunWorkerCompleted += (sender, e) =>
            {
                try
                {
                    // Loading errors are traced and rethrown here, so the view keeps its previous
                    // content.
                    if (e.Error != null)
                    {
                        Trace.WriteLine(e.Error);
                        throw e.Error;
                    }

                    // A form that can no longer be accessed keeps its old content.
                    if (form.CanAccess)
                    {
                        form.BeginUpdate();
                        form.Progress = 1;
                        form.Status = Properties.Resources.StatusTextPreparingView;
                        form.Progress = 80;
                        
                        // All loaded data goes into the supporter, and the form reads it in
                        // Update.
                        var supporter = new OpenItemViewSupporter() { CurrentUser = PluginAuth.Current };

                        supporter.AddMainAccountBalances(mainAccountsBalances.ToArray());
                        supporter.AddOpenItemBalances(openItemBalances.ToArray());
                        supporter.Add(accountContactMappings);
                        supporter.Add(bankingAccounts.ToArray());
                        supporter.Set(movements.ToArray());
                        supporter.Add(instructions.ToArray());
                        supporter.Add(settings);
                        supporter.AcceptOnlyDaysBefore = Properties.Settings.Default.AcceptOnlyDaysBefore;

                        // Older instructions that were never transmitted and now have a zero
                        // balance are deleted from the model and from the supporter. The user then
                        // gets a scrollable list of them.
                        if (supporter.HasNotTransmittedInstructionWithBalanceZero(ominousInstructions))
                        {
                            var i = supporter.GetNotTransmittedInstructionsWithBalanceZero(ominousInstructions).ToArray();
                            var s = GetInstructionToDeleteAsText(i);

                            PluginModelFacade.Delete(i);
                            supporter.Remove(i);

                            MessageBoxScrollable.Show(
                                string.Format(Properties.Resources.MessageTextNotTransmittedInstructionsWithBalanceZeroDeleted, i.Length, s),
                                Properties.Resources.MessageCaptionInstructionsDeleted,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        
                        // Open item balances that contain this source id and have a non-zero
                        // amount are counted and reported in a warning; they are not changed.
                        var forgotten = openItemBalances.Where(oi => oi.ContainsSource("B319EBBE-3DCD-4C6A-A28E-EE6227B621D0") && oi.Amount != 0.0m).ToArray();

                        if (forgotten.Any())
                        {
                            MessageBox.Show(
                                string.Format(Properties.Resources.MessageTextAllocationsToNotBookedBankMovements, forgotten.Length),
                                Properties.Resources.MessageCaptionAllocationsToNotBookedBankMovements,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Warning);
                        }

                        // The skipped instructions go in with the supporter. EndUpdate closes the
                        // BeginUpdate above.
                        form.Update(supporter, skipped.ToArray());
                        form.Status = string.Empty;
                        form.Progress = 100;
                        form.UpdateStatus();
                        form.EndUpdate();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex);
                    throw;
                }
            };

            // result is passed as the worker argument, but DoWork reads only the captured locals.
            worker.RunWorkerAsync(result);
        }

        /// <summary>
        /// Writes four lines per instruction: account, open item, short text and a blank separator.
        /// </summary>
        private static string GetInstructionToDeleteAsText(Instruction[] instructions)
        {
            var sb = new System.Text.StringBuilder(instructions.Length * 4);

            foreach (var i in instructions)
            {
                sb.AppendLine(Properties.Resources.TextAccount + " " + (i.OpenItem.MainAccount.ToStringSingleMandatoryClient()));
                sb.AppendLine(BellaZo.Base.Lib.Properties.Resources.DisplayNameOpenItem + " " + i.OpenItem);
                sb.AppendLine(i.ToStringShort());
                sb.AppendLine();
            }

            return sb.ToString();
        }

        private IEnumerable<SimpleBalance> GetSimpleBalancesForMainAccounts(IMandatoryClient mandatoryClient)
        {
            return PluginTransactionDataFacade.GetSimpleBalances(GetQueries(mandatoryClient).ToArray());
        }

        private static IEnumerable<QueryByDateParameter> GetQueries(IMandatoryClient mandatoryClient)
        {
            // One query is built per open-item main account type that has at least one unlocked
            // account. Types without such accounts produce no query.
            foreach (IMainAccountType mainAccountType in mandatoryClient.GetAvailableMainTypes().Where(t => t.OpenItem))
            {
                var accounts = mainAccountType.GetAvailableAccountsNotLocked().ToArray();

                if (accounts.Any())
                {
                    var query = new QueryByDateParameter(mandatoryClient);
                    query.Add(new AccountFilter(accounts));
                    yield return query;
                }
            }
        }

        /// <summary>
        /// Handles a refresh the form asks for. Unmodified data reloads at once. For savable
        /// changes the user chooses: Yes saves and reloads, No reloads and drops the edits, and
        /// Cancel unlocks the form. For changes that cannot be saved, the form reloads only if the
        /// user agrees to discard them; otherwise it is unlocked.
        /// </summary>
        private void UpdateForm(FormManagement form)
        {
            if (!form.Modified)
            {
                UpdateForm(form, null);
            }
            else if (form.Savable)
            {
                var result = Util.SaveCancelQuestion();

                if (result == DialogResult.Yes)
                {
                    TrySaveForm(form);
                    UpdateForm(form, null);
                }
                else if (result == DialogResult.No)
                {
                    UpdateForm(form, null);
                }
                else
                {
                    form.UnlockForm();
                }
            }
            else
            {
                if (Util.DiscardQuestion())
                    UpdateForm(form, null);
                else
                    form.UnlockForm();
            }
        }

        private void UpdateInstruction(FormManagement form, Instruction instruction)
        {
            form.Update(instruction);
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            // When the form closes, the closing, save and update handlers are detached.
            var form = (FormManagement)sender;

            form.Closed -= Form_Closed;
            form.Closing -= Form_Closing;
            form.DemandSave -= Form_DemandSave;
            form.DemandUpdate -= Form_DemandUpdate;
        }

        private void Form_Closing(object sender, CancelEventArgs e)
        {
            var form = (FormManagement)sender;

            // An unmodified form closes without a question. Changes that cannot be saved close
            // only if the user agrees to discard them.
            if (form.Modified)
            {
                if (form.Savable)
                {
                    var result = Util.SaveCancelQuestion();

                    // Closing is cancelled on Cancel or a failed save. Yes saves and then closes, and No
                    // closes without saving.
                    e.Cancel = result == DialogResult.Cancel;

                    if (result == DialogResult.Yes && !TrySaveForm(form))
                        e.Cancel = true;
                }
                else if (!Util.DiscardQuestion())
                {
                    e.Cancel = true;
                }
            }
        }

        private void Form_DemandExecute(object sender, EventArgs e)
        {
            var form = (FormManagement)sender;
            // The export result, possibly null, is passed to the refresh so the skipped
            // instructions show.
            var result = Execute(form);
            UpdateForm(form, result);
        }

        private void Form_DemandSave(object sender, EventArgs e)
        {
            var form = (FormManagement)sender;
            TrySaveForm(form);
            // The refresh runs whatever TrySaveForm returned.
            UpdateForm(form, null);
        }

        private void Form_DemandUpdate(object sender, EventArgs e)
        {
            var form = (FormManagement)sender;
            // Goes through the question flow of the one-argument UpdateForm.
            UpdateForm(form);
        }
    }
}
