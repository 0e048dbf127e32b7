/*
 * Turns Datev booking-stack import rows into accounting circles, which are bookings with their
 * rows, split rows, open items and internal accounts. The public entry point checks its arguments,
 * loads per-client settings and lookups into fields through Initialize, then groups the importable
 * rows. Each group becomes either one consolidated circle or one circle per row. Problems are
 * recorded as flags on each row's FullImportInformation instead of being thrown, and branch or
 * split rules created on the way are collected and returned with the result. All helpers read the
 * run state that Initialize fills, so they only work inside a build call.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.AccountingCircleBuilder.Properties;
using BellaZo.IO.Datev.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;

namespace BellaZo.IO.Datev.AccountingCircleBuilder
{
    public sealed class PluginAccountingCircleBuilder
        : Plugin, IPluginAccountingCircleBuilder
    {
        /// <summary>
        /// Prefix of the generated document number that GetDefaultDocumentNumber uses when an
        /// import row carries none and auto-generation is off.
        /// </summary>
        private const string
            _DEFAULT_DOCUMENT_NUMBER = "k.A.";

        /// <summary>
        /// Account from the client's most recent payment setting. Discount rows book their net part
        /// against it; when it is null, discount rows are rejected with
        /// MissingAccountDifferenceDiscount.
        /// </summary>
        private IMainAccount
            _accountDifferenceDiscount;

        /// <summary>
        /// Circles already canceled during the current run. GetAccountingCircleToCancel skips them,
        /// so one original circle is linked to at most one canceling circle per run.
        /// </summary>
        private IList<AccountingCircle>
            _accountingCirclesCanceled;

        /// <summary>
        /// All accounting units available when the run started; currency tags are resolved against
        /// this set.
        /// </summary>
        private IEnumerable<IAccountingUnit>
            _accountingUnits;

        /// <summary>
        /// Maps each tax-rate key to the BellaZo account of a non-automatic Datev mapping. Built
        /// with ToDictionary, so two such mappings with the same key make Initialize throw.
        /// </summary>
        private Dictionary<KeyTaxRatePercentage, IMainAccount>
            _accountsTaxRatePercentage;

        /// <summary>
        /// Maps accounting keys to the BellaZo account linked to them;
        /// GetAccountToSplit(IAccountingKey, …) finds percentage accounts here.
        /// </summary>
        private Dictionary<IAccountingKey, IMainAccount>
            _accountingKeyLinks;

        /// <summary>
        /// Internal account type set as mandates in the client's last payment setting; null turns
        /// off all mandate branching.
        /// </summary>
        private IInternalAccountType
            _accountTypeMandetes;

        /// <summary>
        /// Count of importable rows in the current run, used as the denominator of the progress
        /// percentage; it is set only after the empty check, so it is never zero when used.
        /// </summary>
        private int
            _countCanImport;

        /// <summary>
        /// Copied from the import parameter; when set, GetBellaZoInternalAccounts creates missing
        /// branch rules for cost-center accounts.
        /// </summary>
        private bool
            _createMissingBranchRulesForKost1;

        /// <summary>
        /// Same as the cost-center flag, but for cost-object accounts.
        /// </summary>
        private bool
            _createMissingBranchRulesForKost2;

        private IMandatoryClient
            _mandatoryClient;

        /// <summary>
        /// Branch and split rules created during the run; they are handed to the result at the end
        /// of the build.
        /// </summary>
        private IList<Rule>
            _missingAccountRules;

        /// <summary>
        /// Number of rows handled so far; incremented before each progress report.
        /// </summary>
        private int
            _progress;

        /// <summary>
        /// Import parameter of the running build; it is assigned before Initialize and read by
        /// nearly every helper.
        /// </summary>
        private ImportParameter
            _settings;

        private readonly object
            _syncRoot = new object();

        /// <summary>
        /// Starts as an empty array so that key lookups before the first Initialize find no
        /// candidates instead of failing on null.
        /// </summary>
        private IAccountingKey[]
            _configuredAccountingKeys = new IAccountingKey[0];

        /// <summary>
        /// Raised after each processed row with a whole-number percentage between 0 and 100.
        /// </summary>
        public event EventHandler<TypedEventArgs<int>> Progress;

        #region Requirements

        [Requirement]
        public IPluginAuth PluginAuth { get; set; }

        [Requirement]
        public IPluginServiceCreateOpenItem PluginCreateOpenItem { get; set; }

        [Requirement]
        public IPluginDefaultAccountingUnitResolver PluginDefaultAccountingUnitResolver { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        [Requirement]
        public IPluginTransactionDataFacade PluginRpTransactionDataFacade { get; set; }

        [Requirement]
        public IPluginServices PluginServices { get; set; }

        #endregion

        /// <summary>
        /// True when a mandate account type was found in the payment settings; both mandate checks
        /// depend on it.
        /// </summary>
        private bool AreMandatesConfigured
        {
            get { return _accountTypeMandetes.IsNotNull(); }
        }

        /// <summary>
        /// Any date later than DateTime.MinValue replaces every row's accounting date; an unset
        /// date, which equals MinValue, keeps each row's own date.
        /// </summary>
        private bool IsOverridingAccountingDate
        {
            get { return _settings.AccountingDate > DateTime.MinValue; }
        }

        /// <inheritdoc cref="IPluginAccountingCircleBuilder.CreateAccountingCirclesConsolidated" />
        public AccountingCircleBuilderResult CreateAccountingCirclesConsolidated(
            IIORowDatevBookStack[] importData,
            ImportParameter importParameter)
        {
            // Throws before the lock is taken, so invalid input never touches the run state.
            AssertParameters(importData, importParameter);
            var result = new AccountingCircleBuilderResult();

            // The whole build runs under a lock on a private object of this instance. Calls on
            // the same plugin instance run one after another. The run state held in the
            // fields (progress, canceled circles, created rules) is reset by Initialize inside the
            // lock.
            lock (_syncRoot)
            {
                // Assigned before Initialize because the helpers that Initialize calls, and all
                // later steps, read _settings.
                _settings = importParameter;
                Initialize(importParameter);
                // Rows that cannot be imported are dropped here; if none are left, the result is
                // returned empty and no progress is reported.
                var rawData = importData.Where(rd => rd.CanImport)
                    .ToArray();
                if (rawData.None()) return result;
                var consolidationHelper = new ConsolidationHelperBookStack(
                    importParameter.Consolidation, _accountingUnits.ToArray());
                // The helper groups the rows by the chosen consolidation mode; each group's rows
                // end up either in one circle or in one circle each.
                var groups = consolidationHelper.CreateDictionaryToConsolidate(rawData);
                _countCanImport = rawData.Length;
                _progress = 0;
                foreach (var group in groups)
                {
                    // A group is merged only if consolidation is turned on and the helper confirms
                    // that this group's rows can share one circle; otherwise each row gets its own
                    // circle.
                    if (importParameter.Consolidation != Consolidation.None && consolidationHelper.CanConsolidate(group.Value.ToArray()))
                    {
                        CreateAccountingCircleConsolidated(group.Value.ToArray(), result);
                    }
                    else
                    {
                        CreateAccountingCirclesNonConsolidated(group.Value, result);
                    }
                }

                // Rules created while building circles are returned with the result so the caller
                // can handle them together with the circles.
                if (_missingAccountRules.Any())
                    result.AddRules(_missingAccountRules.ToArray());
            }

            return result;
        }

        /// <summary>
        /// Header data is taken from the first row of the group: date, document date, document
        /// number and booking text. The memo, however, lists every row.
        /// </summary>
        private void AddAccountingCircleData(AccountingCircle accountingCircle, IIORowDatevBookStack[] importData)
        {
            var ioRowDatevBookStack = importData.First();

            var accountingDate = GetAccountingDate(ioRowDatevBookStack);
            accountingCircle.Add(new AccountingCircleData(
                accountingDate, ioRowDatevBookStack.DocumentDate, AssignDocumentNumber(ioRowDatevBookStack),
                ioRowDatevBookStack.BookingText, AssignBookingMemo(importData),
                PluginAuth.Current));
        }

        /// <summary>
        /// Adds the internal (branch) accounts to one side of a row. Rows that carry a BellaZo
        /// identity are then completed from the matching row of the original circle.
        /// </summary>
        private void AddBranchesToInternalAccounts(
            IIORowDatevBookStack importData, AccountingSide accountingSide, AccountingRow accountingRow,
            IMainAccount mainAccount)
        {
            AddBranchesToInternalAccounts(
                GetBellaZoInternalAccounts(importData, accountingRow, accountingSide, mainAccount), accountingSide,
                accountingRow);

            if (importData.HasBellaZoIdentity)
            {
                CompleteBranchesToInternalAccountsUseBellaZoIdentity(importData, accountingSide, accountingRow);
            }
        }

        /// <summary>
        /// Adds each internal account whose type is not yet booked on this side, so the first
        /// account of a type wins and later ones of that type are ignored. Then it tries to infer
        /// the rest from branch rules.
        /// </summary>
        private static void AddBranchesToInternalAccounts(
            IEnumerable<IInternalAccount> internalAccounts, AccountingSide accountingSide,
            AccountingRow accountingRow)
        {
            foreach (var account in internalAccounts)
            {
                if (!accountingRow.Books(account.Type, accountingSide))
                {
                    accountingRow.Add(accountingSide, account);
                }
            }

            TryCompleteInternalAccounts(accountingRow, accountingSide);
        }

        /// <summary>
        /// Copies internal accounts from the original row whose journal equals this row's BellaZo
        /// identity. It takes the same side first and the other side if that side has none.
        /// Accounts are kept only if the main account type allows their type and the type is not
        /// yet booked. If the original row has no internal accounts at all, the internal accounts
        /// are computed again from the import data, but only for default cost-center or cost-object
        /// handling or a mandate account.
        /// </summary>
        private void CompleteBranchesToInternalAccountsUseBellaZoIdentity(
            IIORowDatevBookStack ioRowDatevBookStack, AccountingSide accountingSide, AccountingRow accountingRow)
        {
            var refOriginalAccountingCircle = ioRowDatevBookStack.AccountingCircleForBellaZoId;
            if (refOriginalAccountingCircle == null) return;
            // SingleOrDefault throws if several original rows share the journal; if none matches,
            // nothing is completed.
            var refOriginalAccountingCircleRow = refOriginalAccountingCircle.GetAccountingRows().SingleOrDefault(
                r => r.Journal == ioRowDatevBookStack.BellaZoIdentity);
            if (refOriginalAccountingCircleRow == null) return;
            var internalAccounts = GetInternalAccountsByAccountingSide(refOriginalAccountingCircleRow, accountingSide).ToArray();
            if (internalAccounts.None())
            {
                internalAccounts = GetInternalAccountsByAccountingSide(
                    refOriginalAccountingCircleRow, accountingSide.Switch()).ToArray();
            }

            if (internalAccounts.Any())
            {
                var possible =
                    accountingRow.GetMainType(accountingSide).GetSet().OfType<IInternalAccountType>().ToArray();
                var missingBranchRulesToMandor =
                    internalAccounts.Where(a => possible.Contains(a.Type) && !accountingRow.Books(a.Type, accountingSide)).ToArray();
                if (missingBranchRulesToMandor.Any())
                {
                    accountingRow.Add(accountingSide, missingBranchRulesToMandor);
                    return;
                }
            }
            else if (ProcessCostCenterByDefault(ioRowDatevBookStack) ||
                     ProcessCostObjectByDefault(ioRowDatevBookStack) || ioRowDatevBookStack.HasMandateAccount)
            {
                // No main account is passed here, so CheckRequestedRule returns early and no
                // branch rules are created on this path.
                AddBranchesToInternalAccounts(GetBellaZoInternalAccounts(ioRowDatevBookStack,
                    accountingRow, accountingSide), accountingSide, accountingRow);
            }
        }

        /// <summary>
        /// Adds the journal numbers that are being canceled to the first memo line. One reversal
        /// row gives "first line; text: id". Several give "first line text: id1, id2" followed by a
        /// line break. Any further memo lines are appended after an extra line break. Without
        /// reversal rows that have an identity, the memo is returned unchanged.
        /// </summary>
        private static string AddCancellationInformation(
            IEnumerable<IIORowDatevBookStack> rawData, string memo)
        {
            var generalReversalAffairRows = rawData
                .Where(rd => rd.IsGeneralReversalAffair && rd.HasBellaZoIdentity).ToList();
            if (generalReversalAffairRows.None()) return memo;
            var sb = new StringBuilder();
            var memoLines = memo.Split(new[] {Environment.NewLine}, StringSplitOptions.None);
            if (memoLines.Length != 0)
            {
                sb.Append(memoLines[0]);
                if (generalReversalAffairRows.IsSingle())
                {
                    sb.Append(
                        "; " + Resources.TextCancelingJournalNumber + ": " +
                        generalReversalAffairRows.First().BellaZoIdentity);
                }
                else
                {
                    var identities = new StringBuilder(
                        " " + Resources.TextCancelingJounralNumberPlural + ": ");
                    var lastItem = generalReversalAffairRows.Last();
                    foreach (var datevRow in generalReversalAffairRows)
                    {
                        identities.Append(datevRow.BellaZoIdentity);
                        if (datevRow != lastItem)
                        {
                            identities.Append(", ");
                        }
                    }

                    sb.AppendLine(identities.ToString());
                }

                if (memoLines.AreMultiple())
                {
                    sb.AppendLine();
                    foreach (var memoRow in memoLines.Skip(1))
                    {
                        sb.AppendLine(memoRow);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds the main account to one side of a row; callers add the main account before open
        /// items and branches because those steps read the row's main account for that side.
        /// </summary>
        private static void AddMainAccount(IMainAccount account, AccountingSide accountingSide, AccountingRow accountingRow)
        {
            accountingRow.Add(accountingSide, account);
        }

        /// <summary>
        /// Picks the open item for the account in three steps: first an existing open item whose
        /// number matches, then, for rows that refer to an original circle, the single open item on
        /// that side of the original row when it books the same main account, and otherwise a new
        /// dynamic open item.
        /// </summary>
        private void AddOpenItem(
            AccountingRow accountingRow, IMainAccount parentAccount, AccountingSide accountingSide,
            string openItemNumber, string text, DateTime termStart, IIORowDatevBookStack ioRowDatevBookStack)
        {
            var openItem = parentAccount.GetAvailableOpenItems()
                .FirstOrDefault(op => DocumentField1Adapter.Match(op.Number, openItemNumber));
            if (ioRowDatevBookStack.AccountingCircleForBellaZoId != null)
            {
                // Expects exactly one original row whose journal equals the BellaZo identity;
                // Single throws if there is none or more than one.
                var accountingCircleRowOriginal = ioRowDatevBookStack.AccountingCircleForBellaZoId.GetAccountingRows().Single(
                    r => r.Journal == ioRowDatevBookStack.BellaZoIdentity);
                if (accountingCircleRowOriginal.GetMainAccountingRowAccount(accountingSide).MainAccount == parentAccount)
                {
                    var openItems = accountingCircleRowOriginal
                        .GetAccountingRowAccountsBySide(accountingSide)
                        .Select(ra => ra.Account).OfType<IOpenItemAccount>().ToArray();
                    // Reusing the original's open item only when it is the only one on that side
                    // keeps the choice unambiguous; with several, the earlier match or a new
                    // dynamic item is used.
                    if (openItems.IsSingle())
                        openItem = openItems.Single();
                }
            }

            openItem = openItem ?? PluginCreateOpenItem.CreateDynamicOpenItem(parentAccount, openItemNumber, text, string.Empty, termStart);
            accountingRow.Add(accountingSide, openItem);
        }

        /// <summary>
        /// Rejects a null row list or null rows, and a parameter without accounting unit or
        /// document type. It also rejects an auto-generating document type whose pattern
        /// DocumentNumberBuilder does not accept.
        /// </summary>
        private static void AssertParameters(
            IEnumerable<IIORowDatevBookStack> rawData, ImportParameter importParameter)
        {
            if (rawData == null)
                throw new ArgumentNullException("rawData", Lib.Properties.Resources.ExceptionMessageEnumerationIsNull);
            if (rawData.HasAnyElementIsNull())
                throw new ArgumentException(Lib.Properties.Resources.ExceptionMessageEnumerationContainsNullValue,
                    "rawData");
            if (importParameter.AccountingUnit == null)
                throw new ArgumentException(
                    string.Format(
                        Resources.ExpceptionMessageMissingAccountingUnit,
                        "AccountingCircleBuilder"),
                    "importParameter");
            if (importParameter.DocumentType == null)
                throw new ArgumentException(
                    string.Format(
                        Resources.ExceptionMessageMissingDocumentType,
                        "AccountingCircleBuilder"),
                    "importParameter");
            if (importParameter.DocumentType.AutoGeneration && !DocumentNumberBuilder.IsValidPattern(importParameter.DocumentType.Pattern))
                throw new ArgumentException(
                    string.Format(
                        Resources.ExceptionMessageDocumentTypeInvalidPattern,
                        "AccountingCircleBuilder",
                        importParameter.DocumentType.Pattern),
                    "importParameter");
        }

        /// <summary>
        /// Uses the unit from the settings unless the row has a currency tag, in which case the tag
        /// decides. When the tag resolves to no unit, the result is null and the row is flagged
        /// even though a unit is configured.
        /// </summary>
        private IAccountingUnit AssignAccountingUnit(IIORowDatevBookStack rawData)
        {
            var accountingUnit = _settings.AccountingUnit;
            if (rawData.HasTagCurrency)
            {
                accountingUnit = SolverCurrencyTag.GetAccountingUnit(
                    rawData.TagCurrency, _accountingUnits.ToArray());
            }

            if (accountingUnit == null) rawData.FullImportInformation.UnKnownAccountingUnit = true;
            return accountingUnit;
        }

        private string AssignBookingMemo(IIORowDatevBookStack[] importData)
        {
            var memo = new StringBuilder();
            memo.Append(Resources.TextDatevImport);
            var documentNumber = importData.First().DocumentNumber;
            if (_settings.DocumentType.AutoGeneration)
            {
                memo.Append("; " + Resources.TextOriginalDocumentNumber + ": " + documentNumber);
            }

            memo.AppendLine();
            foreach (var item in importData)
            {
                memo.AppendLine(item.ToStringTranslated());
            }

            return memo.ToString();
        }

        /// <summary>
        /// Returns an empty number when auto-generation is on. Otherwise it uses the row's own
        /// number, or builds one if the row has none.
        /// </summary>
        private string AssignDocumentNumber(IIORowDatevBookStack bookStackRow)
        {
            bool shouldAutoGenerate = _settings.DocumentType.AutoGeneration;
            if (shouldAutoGenerate) return string.Empty;
            if (bookStackRow.HasDocumentNumber) return bookStackRow.DocumentNumber;
            return GetDefaultDocumentNumber(bookStackRow);
        }

        /// <summary>
        /// Builds a number like prefix-1200-8400-date-text, with the date in the current culture's
        /// short format. LeftMax(32) then limits it to 32 characters.
        /// </summary>
        private static string GetDefaultDocumentNumber(IIORowDatevBookStack bookStackRow)
        {
            var text = _DEFAULT_DOCUMENT_NUMBER + "-" + bookStackRow.Account.Number + "-" +
                       bookStackRow.AccountContra.Number + "-" + bookStackRow.AccountingDate.ToShortDateString() + "-" +
                       bookStackRow.BookingText;
            return text
                .LeftMax(32);
        }

        /// <summary>
        /// Links a main-row account and its split-row account in both directions so that either one
        /// can reach the other.
        /// </summary>
        private static void AssignLinksSplit(AccountingRowAccount source, AccountingRowAccount split)
        {
            source.Split = split;
            split.Source = source;
        }

        /// <summary>
        /// Creates a branch rule from the main account to the internal account if the main
        /// account's type allows that internal type and no existing branch rule reaches the
        /// account. The new rule is added to both accounts and collected for the result.
        /// </summary>
        private void CheckRequestedRule(IMainAccount mainAccount, IInternalAccount account)
        {
            if (mainAccount == null) return;
            var assignedAccounts =
                Rule.GetAccounts(mainAccount.GetAvailableBranchRules(), mainAccount).OfType<IInternalAccount>()
                    .ToList();
            if (mainAccount.Type.GetSet().Contains(account.Type) && !assignedAccounts.Contains(account))
            {
                var newRule = new Rule(RuleType.Branch, mainAccount, account);
                mainAccount.Add(newRule);
                account.Add(newRule);
                _missingAccountRules.Add(newRule);
            }
        }

        /// <summary>
        /// Builds one circle from a single row. The checks run in order: importable, supported
        /// currency tag, known unit, conversion factor for a non-default unit, base-currency tag,
        /// and a formally valid accounting key. The first failure returns with the reason flagged
        /// on the row. The circle is attached to the row only if rows were built.
        /// </summary>
        private void CreateAccountingCircle(IIORowDatevBookStack rawData, AccountingCircleBuilderResult result)
        {
            if (!rawData.CanImport) return;
            if (rawData.HasTagCurrency && !ValidateTagCurrency(rawData))
                return;
            var accountingUnit = AssignAccountingUnit(rawData);
            if (accountingUnit == null)
            {
                return;
            }

            if (!accountingUnit.IsDefault && !rawData.HasFactorToDefaultAccountingUnit)
            {
                rawData.FullImportInformation.MissingFactorToDefaultAccountingUnit = true;
                return;
            }

            if (rawData.HasTagCurrencyBase && !ValidateTagCurrencyBase(new[] {rawData}))
                return;

            if (rawData.HasAccountingKey && !AccountingKeyUtil.IsFormalValid(rawData.AccountingKey))
            {
                rawData.FullImportInformation.UnKnownAccountingKey = true;
                return;
            }

            // The circle itself is kept in the default accounting unit; each row also carries the
            // import unit and the amount in that unit.
            var accountingCircle = new AccountingCircle(
                PluginDefaultAccountingUnitResolver.AccountingUnit, _settings.AssessmentSchema,
                _settings.DocumentType, PluginAuth.Current);
            AddAccountingCircleData(accountingCircle, new[] {rawData});
            // Must run before the rows are built, because it can switch the row's side and sign,
            // and the rows are built from these values.
            HandleSwitchAccountingSideInverseAmountIfRequested(new[] {rawData});
            CreateAccountingCircleRows(accountingCircle, rawData, accountingUnit);

            if (accountingCircle.GetAccountingRows().Any())
            {
                ValidateAndSetAccountingCircle(accountingCircle, new[] {rawData}, result);
            }
        }

        /// <summary>
        /// Builds one circle from several rows. The currency and unit checks use only the first
        /// row, and a failure is flagged on every row of the group. Each row adds its own
        /// accounting rows to the shared circle, and progress is reported per row.
        /// </summary>
        private void CreateAccountingCircleConsolidated(
            IIORowDatevBookStack[] ioRowDatevBookStackRows, AccountingCircleBuilderResult result)
        {
            var firstRow = ioRowDatevBookStackRows.First();
            if (firstRow.HasTagCurrency && !ValidateTagCurrency(firstRow))
            {
                ioRowDatevBookStackRows.ToList().ForEach(rd => rd.FullImportInformation.NotSupportedTagCurrency = true);
                return;
            }

            var accountingUnit = AssignAccountingUnit(firstRow);
            if (accountingUnit == null)
            {
                ioRowDatevBookStackRows.ToList()
                    .ForEach(rd => rd.FullImportInformation.UnKnownAccountingUnit = true);
                return;
            }

            if (!accountingUnit.IsDefault && !firstRow.HasFactorToDefaultAccountingUnit)
            {
                ioRowDatevBookStackRows.ToList()
                    .ForEach(rd => rd.FullImportInformation.MissingFactorToDefaultAccountingUnit = true);
                return;
            }

            if (firstRow.HasTagCurrencyBase && !ValidateTagCurrencyBase(ioRowDatevBookStackRows))
                return;

            var accountingCircle = new AccountingCircle(
                PluginDefaultAccountingUnitResolver.AccountingUnit, _settings.AssessmentSchema,
                _settings.DocumentType, PluginAuth.Current);
            AddAccountingCircleData(accountingCircle, ioRowDatevBookStackRows);
            HandleSwitchAccountingSideInverseAmountIfRequested(ioRowDatevBookStackRows);
            foreach (var bookStackRow in ioRowDatevBookStackRows)
            {
                CreateAccountingCircleRows(accountingCircle, bookStackRow, accountingUnit);
                OnProgress(100 * ++_progress / _countCanImport);
            }

            if (accountingCircle.GetAccountingRows().Any())
                ValidateAndSetAccountingCircle(accountingCircle, ioRowDatevBookStackRows, result);
            // Cancellation links are only set when every row received the circle.
            // ValidateAndSetAccountingCircle skips rows with import errors, so one failed row
            // stops this step. Single relies on all rows holding the same circle.
            if (ioRowDatevBookStackRows.All(rd => rd.HasAccountingCircle))
            {
                if (ioRowDatevBookStackRows.Any(rd => rd.IsGeneralReversalAffair))
                {
                    TryAssignBellaZoCancelationInformation(ioRowDatevBookStackRows.Select(rd => rd.GetAccountingCircle())
                        .Distinct().Single(), ioRowDatevBookStackRows);
                }
            }
        }

        /// <summary>
        /// Finds the accounting keys of the mapping whose Datev account matches; SingleOrDefault
        /// throws if two mappings share the account, and no mapping gives an empty set.
        /// </summary>
        private IEnumerable<IAccountingKey> GetAccountingKeys(IDatevAccount datevAccount)
        {
            return PluginServices.GetAvailableAccountMappingsToBellaZo(_mandatoryClient)
                .SingleOrDefault(m => m.AccountDatev == datevAccount)?.AccountingKeys ?? new IAccountingKey[0];
        }

        /// <summary>
        /// Finds one percentage account for each side whose Datev account is automatic. A side
        /// without a usable key adds null, which the caller reports as a missing percentage
        /// account.
        /// </summary>
        private IEnumerable<IMainAccount> GetAccountsToSplitIfAutomaticAccounts(IIORowDatevBookStack importData)
        {
            var assignedAccounts = new List<IMainAccount>();
            if (importData.Account.IsAutomatic)
            {
                assignedAccounts.Add(GetAccountToSplit(importData.Account, importData));
            }

            if (importData.AccountContra.IsAutomatic)
            {
                assignedAccounts.Add(GetAccountToSplit(importData.AccountContra, importData));
            }

            return assignedAccounts;
        }

        private IMainAccount GetAccountToSplit(IDatevAccount account, IIORowDatevBookStack importData)
        {
            var accountingKeys = GetAccountingKeys(account)
                .ToArray();
            var accountingKey = GetAccountingKey(accountingKeys, importData);
            return GetAccountToSplit(accountingKey, importData);
        }

        /// <summary>
        /// Chooses one key from the candidates. No candidates sets the "not configured" flag for
        /// the main key, sub key 1 or sub key 2, as given by the descriptor. Several keys valid on
        /// the row's accounting and document dates set the "not unique" flag. Both cases return
        /// null.
        /// </summary>
        private IAccountingKey GetAccountingKey(
            IAccountingKey[] candidates, IIORowDatevBookStack importData,
            AccountingKeyDescriptor keyDescriptor = AccountingKeyDescriptor.MainKey)
        {
            if (candidates.None())
            {
                if (keyDescriptor == AccountingKeyDescriptor.MainKey)
                    importData.FullImportInformation.AccountingKeyNotConfigured = true;
                else if (keyDescriptor == AccountingKeyDescriptor.SubKey1)
                    importData.FullImportInformation.AccountingKeySub1NotConfigured = true;
                else if (keyDescriptor == AccountingKeyDescriptor.SubKey2)
                    importData.FullImportInformation.AccountingKeySub2NotConfigured = true;
                return null;
            }

            var keySelector = new AccountingKeySelector();
            if (!keySelector.HasUniqueAccountingKey(candidates, importData.AccountingDate, importData.DocumentDate))
            {
                if (keyDescriptor == AccountingKeyDescriptor.MainKey)
                    importData.FullImportInformation.AccountingKeyNotUnique = true;
                else if (keyDescriptor == AccountingKeyDescriptor.SubKey1)
                    importData.FullImportInformation.AccountingKeySub1NotUnique = true;
                else if (keyDescriptor == AccountingKeyDescriptor.SubKey2)
                    importData.FullImportInformation.AccountingKeySub2NotUnique = true;
                return null;
            }

            return keySelector.GetAccountingKey(candidates, importData.AccountingDate, importData.DocumentDate);
        }

        private IMainAccount GetAccountToSplitNoneAutomaticAccounts(
            IAccountingKey accountingKey, IIORowDatevBookStack importData)
        {
            return GetAccountToSplit(accountingKey, importData);
        }

        /// <summary>
        /// Collects the split accounts for both sub keys and leaves out any that come back null.
        /// The caller needs exactly two and skips the row otherwise.
        /// </summary>
        private IEnumerable<IMainAccount> GetAccountsToSplitUseSubKeys(IIORowDatevBookStack importData)
        {
            var assignedAccounts = new List<IMainAccount>();
            var accountSplit = GetAccountToSplitUseSubKeys(importData, AccountingKeyDescriptor.SubKey1);
            if (accountSplit != null)
                assignedAccounts.Add(accountSplit);
            accountSplit = GetAccountToSplitUseSubKeys(importData, AccountingKeyDescriptor.SubKey2);
            if (accountSplit != null)
                assignedAccounts.Add(accountSplit);
            return assignedAccounts;
        }

        /// <summary>
        /// Reads the sub key from AssignedAccountingKey, so that property must be set first. The
        /// main-key descriptor gives null because only sub keys are looked up here.
        /// </summary>
        private IMainAccount GetAccountToSplitUseSubKeys(
            IIORowDatevBookStack importData, AccountingKeyDescriptor keyDescriptor)
        {
            if (keyDescriptor == AccountingKeyDescriptor.MainKey) return null;
            var subKey = keyDescriptor == AccountingKeyDescriptor.SubKey1 ? importData.AssignedAccountingKey.KeySub1 : importData.AssignedAccountingKey.KeySub2;
            var accountingKeys = _configuredAccountingKeys.Where(k => k.Match(subKey.Key)).ToArray();
            var accountingKey = GetAccountingKey(accountingKeys, importData, keyDescriptor);
            return GetAccountToSplit(accountingKey, importData);
        }

        /// <summary>
        /// Builds all rows for one import row and adds them to the circle. It uses Datev-driven
        /// percentage splits when the row has an automatic account or a regular accounting key. It
        /// uses BellaZo-driven 0% splits when an account is set up with splits. Otherwise it builds
        /// a single row. Rows already present beforehand are kept out of the well-formedness check.
        /// </summary>
        private void CreateAccountingCircleRows(
            AccountingCircle accountingCircle, IIORowDatevBookStack importData, IAccountingUnit accountingUnit)
        {
            // Snapshot of the rows already in the circle, so only this import row's new rows are
            // checked below; in a consolidated circle, earlier rows are already there.
            var accountingCircleRows = accountingCircle.GetAccountingRows().ToArray();
            if (IsSplitToPercentageAccountRequestedByDatev(importData))
            {
                IMainAccount[] percentageAccounts;
                if (importData.HasAutomaticAccount)
                    percentageAccounts = GetAccountsToSplitIfAutomaticAccounts(importData).ToArray();
                else
                {
                    var accountingKeys = _configuredAccountingKeys.Where(k => k.Match(importData.AccountingKey)).ToArray();
                    var accountingKey = GetAccountingKey(accountingKeys, importData);
                    if (accountingKey == null)
                        return;
                    // Stored on the row so that the sub-key lookup and the net/gross choice in the
                    // row builders can read it later.
                    importData.AssignedAccountingKey = accountingKey;

                    if (accountingKey.HasSubKeys)
                    {
                        percentageAccounts = GetAccountsToSplitUseSubKeys(importData).ToArray();
                        // Sub keys need one account for each sub key. With fewer, the row is
                        // skipped; the reason was flagged during the key lookup.
                        if (percentageAccounts.Length != 2)
                            return;
                    }
                    else
                    {
                        percentageAccounts = new[] {GetAccountToSplitNoneAutomaticAccounts(accountingKey, importData)};
                    }
                }

                // Null entries come from keys without a linked account or from automatic accounts
                // without a usable key.
                if (percentageAccounts.HasAnyElementIsNull() || percentageAccounts.None())
                {
                    importData.FullImportInformation.MissingPercentageAccount = true;
                    return;
                }

                if (importData.HasAccountingKey && importData.AssignedAccountingKey != null && importData.AssignedAccountingKey.HasSubKeys)
                {
                    CreateAccountingCircleRowsUseSubKeys(accountingCircle, importData, percentageAccounts, accountingUnit);
                }
                else if (importData.HasDiscount)
                {
                    CreateAccountingCircleRowsWithDiscount(accountingCircle, importData, percentageAccounts,
                        accountingUnit);
                }
                else
                {
                    CreateAccountingCircleRowsWithPercentageAccount(accountingCircle, importData, percentageAccounts,
                        accountingUnit);
                }
            }
            else if (IsSplitToPercentageAccountRequestedByBellaZo(importData))
            {
                // If an account that uses splits has no 0% split, a rule can be created when the
                // settings allow. If it cannot, the row is skipped with the missing-split flag
                // still set.
                if (!ValidateSplitAccountsPercentageZero(importData))
                {
                    if (!_settings.CreateMissingSplitRules || !TryCreateSplitRuleToAccount0Percent(importData))
                    {
                        return;
                    }
                }

                var accountingPercentageZero = GetAccountsSplitPercentageZero(importData)
                    .ToArray();
                CreateAccountingCircleRowsWithPercentageAccount(
                    accountingCircle, importData, accountingPercentageZero, accountingUnit);
            }
            else
            {
                CreateSingleAccountingCircleRow(accountingCircle, importData, accountingUnit);
            }

            var accountingCircleNewRows = accountingCircle.GetAccountingRows()
                .Except(accountingCircleRows).ToArray();
            if (accountingCircleNewRows.Any())
            {
                foreach (var accountingCircleRow in accountingCircleNewRows)
                {
                    var isWellFormed = new AccountingCircleVerifier()
                    {
                        AllowDynamicOpenItems = true
                    }.IsWellFormed(accountingCircleRow);

                    // The first new row sets the flag and later rows can only set it to false, so
                    // it stays true only if all rows are well formed. For rows ok, bad, ok the
                    // flag ends up true, then false, and stays false.
                    if (accountingCircleRow == accountingCircleNewRows.First() || !isWellFormed)
                        importData.FullImportInformation.ResultingAccountingCircleRowsWellFormed = isWellFormed;
                }
            }
        }

        /// <summary>
        /// Splits the amount with the first sub-key account's rate. Net keys keep the amount and
        /// add the tax part: 100.00 at 7% gives 7.00. Gross keys take the tax out: 107.00 at 7%
        /// gives 100.00 and 7.00. The second row books the first sub-key account against the
        /// second, and each is linked to the matching side of the main row.
        /// </summary>
        private void CreateAccountingCircleRowsUseSubKeys(
            AccountingCircle accountingCircle, IIORowDatevBookStack importData, IMainAccount[] percentageAccounts,
            IAccountingUnit accountingUnit)
        {
            decimal amount;
            decimal amountBase;
            if (importData.AssignedAccountingKey.NetGross == NetGrossEnum.Net)
            {
                amount = importData.Amount;
                // MidpointRounding.ToEven rounds a half cent to the even cent, so 0.125 becomes
                // 0.12.
                amountBase = Math.Round(amount * percentageAccounts.First().PercentBook / 100, 2, MidpointRounding.ToEven);
            }
            else
            {
                var baseAmount = importData.Amount;
                amount = Math.Round(baseAmount / (1 + percentageAccounts.First().PercentBook / 100), 2, MidpointRounding.ToEven);
                amountBase = baseAmount - amount;
            }

            var accountingCircleRow = new AccountingCircleRow(
                accountingCircle, accountingUnit.Round(amount * importData.FactorToDefaultAccountingUnit), accountingUnit, amount);

            CreateAccountingRowAccounts(
                accountingCircleRow, importData, accountingCircle);
            var accountingCircleRowPercentage = CreateAccountingRow(
                percentageAccounts.First(), percentageAccounts.Last(), amountBase, importData,
                accountingCircle, accountingUnit);

            // Single expects the main account to appear only once among the main row's accounts.
            AssignLinksSplit(
                accountingCircleRow.GetAccountingRowAccounts().Single(ra => ra.Account == importData.GetBellaZoMainAccount()),
                accountingCircleRowPercentage.GetAccountingRowAccounts()
                    .First(ra => ra.Account == percentageAccounts.First()));
            AssignLinksSplit(
                accountingCircleRow.GetAccountingRowAccounts().Single(
                    ra => ra.Account == importData.GetBellaZoMainAccountContra()),
                accountingCircleRowPercentage.GetAccountingRowAccounts()
                    .Last(ra => ra.Account == percentageAccounts.Last()));
            accountingCircle.AddRange(new[] {accountingCircleRow, accountingCircleRowPercentage});
        }

        /// <summary>
        /// Needs exactly one percentage account and a configured difference account. The discount
        /// is split by the rate: 11.90 at 19% gives 10.00 for the difference account and 1.90 for
        /// the percentage account. Both rows book against the personal account of the import row.
        /// </summary>
        private void CreateAccountingCircleRowsWithDiscount(
            AccountingCircle accountingCircle, IIORowDatevBookStack importData, IMainAccount[] percentageAccounts,
            IAccountingUnit accountingUnit)
        {
            if (percentageAccounts.AreMultiple())
            {
                importData.FullImportInformation.PercentageAccountNotUnique = true;
                return;
            }

            if (_accountDifferenceDiscount.IsNull())
            {
                importData.FullImportInformation.MissingAccountDifferenceDiscount = true;
                return;
            }

            var amount = importData.Amount;
            var amountBase = Math.Round(importData.Discount / (1 + (percentageAccounts.First().PercentBook/100)), 2, MidpointRounding.ToEven);
            var amountDifference = importData.Discount - amountBase;
            var accountingCircleRow = new AccountingCircleRow(
                accountingCircle, accountingUnit.Round(amount * importData.FactorToDefaultAccountingUnit), accountingUnit, amount);
            CreateAccountingRowAccounts(
                accountingCircleRow, importData, accountingCircle);
            var account = importData.GetBellaZoMainAccount();
            var accountContra = importData.GetBellaZoMainAccountContra();
            AccountingCircleRow accountingCircleRowDifferenceDiscount;
            AccountingCircleRow accountingCircleRowDifferenceAmount;
            // Which side the two discount rows take depends on which of the two Datev accounts is
            // personal and which impersonal; any other combination cannot be translated and is
            // flagged.
            if (importData.Account.IsImpersonalAccount && importData.AccountContra.IsPersonalAccount)
            {
                accountingCircleRowDifferenceDiscount = CreateAccountingRow(
                    _accountDifferenceDiscount, accountContra, amountBase, importData, accountingCircle,
                    accountingUnit);
                accountingCircleRowDifferenceAmount = CreateAccountingRow(
                    percentageAccounts.First(), accountContra, amountDifference,
                    importData, accountingCircle, accountingUnit);
            }
            else if (importData.Account.IsPersonalAccount && importData.AccountContra.IsImpersonalAccount)
            {
                accountingCircleRowDifferenceDiscount = CreateAccountingRow(
                    account, _accountDifferenceDiscount, amountBase, importData, accountingCircle,
                    accountingUnit);
                accountingCircleRowDifferenceAmount = CreateAccountingRow(
                    account, percentageAccounts.First(), amountDifference,
                    importData, accountingCircle, accountingUnit);
            }
            else
            {
                importData.FullImportInformation.UnableToTranslateDiscountBookingRow = true;
                return;
            }

            AssignLinksSplit(
                accountingCircleRowDifferenceDiscount.GetAccountingRowAccounts().Single(ra => ra.Account == _accountDifferenceDiscount),
                accountingCircleRowDifferenceAmount.GetAccountingRowAccounts().First(ra => ra.Account == percentageAccounts.First()));
            accountingCircle.AddRange(new[] {accountingCircleRow, accountingCircleRowDifferenceDiscount, accountingCircleRowDifferenceAmount});
        }

        /// <summary>
        /// Builds the main row plus one or two percentage rows. The first split account decides the
        /// rate. With a gross key (the default when no key is assigned), 119.00 at 19% gives 100.00
        /// on the main row and 19.00 on the split row. With a net key, 100.00 gives 100.00 and
        /// 19.00. The branches below decide which accounts the split rows book.
        /// </summary>
        private void CreateAccountingCircleRowsWithPercentageAccount(
            AccountingCircle accountingCircle, IIORowDatevBookStack importData, IMainAccount[] percentageAccounts,
            IAccountingUnit accountingUnit)
        {
            var firstSplitAccount = percentageAccounts.First();
            var amount = importData.Amount;
            var accountingKeyNetGross = NetGrossEnum.Gross;
            if (importData.AssignedAccountingKey != null)
                accountingKeyNetGross = importData.AssignedAccountingKey.NetGross;
            decimal amountAsset;
            decimal amountPercentage;
            decimal amountNominal;
            if (accountingKeyNetGross == NetGrossEnum.Gross)
            {
                amountAsset = Math.Round(amount / (1 + firstSplitAccount.PercentBook / 100), 2, MidpointRounding.ToEven);
                amountPercentage = amount - amountAsset;
                amountNominal = amountAsset;
            }
            else
            {
                amountAsset = importData.Amount;
                amountPercentage = Math.Round(amountAsset * firstSplitAccount.PercentBook / 100, 2, MidpointRounding.ToEven);
                amountNominal = amountAsset;
            }

            var accountingCircleRow = new AccountingCircleRow(
                accountingCircle, accountingUnit.Round(amountNominal * importData.FactorToDefaultAccountingUnit), accountingUnit, amountNominal);

            CreateAccountingRowAccounts(
                accountingCircleRow, importData, accountingCircle);
            AccountingCircleRow accountingCircleRowPercentage1 = null;
            AccountingCircleRow accountingCircleRowPercentage2 = null;
            var account = importData.GetBellaZoMainAccount();
            var accountContra = importData.GetBellaZoMainAccountContra();
            // A single split is meant when there is exactly one percentage account and the key has
            // no contra split to a 0% account.
            var isSingleSplitRequested = percentageAccounts.Length == 1 &&
                                         importData.AssignedAccountingKey?.AccountContraSplitSplitZero == null;

            var secondSplitAccount = importData.AssignedAccountingKey?.AccountContraSplitSplitZero;

            if (secondSplitAccount == null && percentageAccounts.Length == 2)
            {
                secondSplitAccount = percentageAccounts.Last();
            }

            // When both split accounts are 0%, only one zero-amount row between them is built.
            if (firstSplitAccount.PercentBook == 0 &&
                secondSplitAccount?.PercentBook == 0)
            {
                accountingCircleRowPercentage1 = CreateAccountingRow(
                    firstSplitAccount, secondSplitAccount, 0, importData, accountingCircle,
                    accountingUnit);
            }
            else if (isSingleSplitRequested && account.UseAnySplits && !accountContra.UseAnySplits)
            {
                accountingCircleRowPercentage1 = CreateAccountingRow(
                    firstSplitAccount, accountContra, amountPercentage, importData, accountingCircle,
                    accountingUnit);
            }
            else if (isSingleSplitRequested && !account.UseAnySplits && accountContra.UseAnySplits)
            {
                accountingCircleRowPercentage1 = CreateAccountingRow(
                    account, firstSplitAccount, amountPercentage, importData, accountingCircle,
                    accountingUnit);
            }
            else if ((account.UseAnySplits && accountContra.UseAnySplits) ||
                     importData.AssignedAccountingKey?.AccountContraSplitSplitZero != null)
            {
                // When the first split belongs to the main account, the split row books it against
                // the contra account. A 0% split on the other side, taken from the key or found
                // among the contra's splits, gets a second zero-amount row.
                if (account.GetSplits().Contains(firstSplitAccount))
                {
                    accountingCircleRowPercentage1 = CreateAccountingRow(
                        firstSplitAccount, accountContra, amountPercentage, importData, accountingCircle,
                        accountingUnit);
                    if (secondSplitAccount == null)
                    {
                        secondSplitAccount = accountContra.GetSplits().FirstOrDefault(s => s.PercentBook == 0);
                    }

                    if (secondSplitAccount?.PercentBook == 0)
                    {
                        accountingCircleRowPercentage2 = CreateAccountingRow(
                            firstSplitAccount, secondSplitAccount, 0, importData, accountingCircle,
                            accountingUnit);
                    }
                }
                else if (accountContra.GetSplits().Contains(firstSplitAccount))
                {
                    accountingCircleRowPercentage1 = CreateAccountingRow(
                        account, firstSplitAccount, amountPercentage, importData, accountingCircle,
                        accountingUnit);
                    if (secondSplitAccount == null)
                    {
                        secondSplitAccount = account.GetSplits().FirstOrDefault(s => s.PercentBook == 0);
                    }

                    if (secondSplitAccount?.PercentBook == 0)
                    {
                        accountingCircleRowPercentage2 = CreateAccountingRow(
                            secondSplitAccount, firstSplitAccount, 0, importData, accountingCircle,
                            accountingUnit);
                    }
                }
            }
            else if (_settings.CreateMissingSplitRules && !AccountingKeyUtil.IsAnyEuOrEu13bAffair(importData.AccountingKey))
            {
                if (importData.Account.IsImpersonalAccount && importData.AccountContra.IsPersonalAccount)
                {
                    CreateSplitRule(account, percentageAccounts.First());
                    accountingCircleRowPercentage1 = CreateAccountingRow(
                        percentageAccounts.First(), accountContra, amountPercentage, importData,
                        accountingCircle, accountingUnit);
                }
                else if (importData.Account.IsPersonalAccount && importData.AccountContra.IsImpersonalAccount)
                {
                    CreateSplitRule(accountContra, percentageAccounts.First());
                    accountingCircleRowPercentage1 = CreateAccountingRow(
                        account, percentageAccounts.First(), amountPercentage, importData,
                        accountingCircle, accountingUnit);
                }
                else if (importData.Account.IsImpersonalAccount && importData.AccountContra.IsImpersonalAccount)
                {
                    CreateSplitRule(accountContra, percentageAccounts.First());
                    accountingCircleRowPercentage1 = CreateAccountingRow(
                        account, percentageAccounts.First(), amountPercentage, importData,
                        accountingCircle, accountingUnit);
                }
                else
                {
                    importData.FullImportInformation.MissingSplitAccountByBellaZoSite = true;
                }
            }
            else
            {
                importData.FullImportInformation.MissingSplitAccountByBellaZoSite = true;
            }

            // The main row is added only together with a first percentage row. When none was
            // built, this import row adds no rows at all.
            if (accountingCircleRowPercentage1 != null)
            {
                if (account.GetSplits().Contains(firstSplitAccount))
                {
                    AssignLinksSplit(
                        accountingCircleRow.GetAccountingRowAccounts().Single(ra => ra.Account == account),
                        accountingCircleRowPercentage1.GetAccountingRowAccounts()
                            .First(ra => ra.Account == firstSplitAccount));
                }

                if (accountContra.GetSplits().Contains(firstSplitAccount))
                {
                    AssignLinksSplit(
                        accountingCircleRow.GetAccountingRowAccounts().Single(
                            ra => ra.Account == accountContra),
                        accountingCircleRowPercentage1.GetAccountingRowAccounts().Last(
                            ra => ra.Account == firstSplitAccount));
                }

                accountingCircle.AddRange(new[] {accountingCircleRow, accountingCircleRowPercentage1});
            }

            // The zero-amount row is linked to the side of the main row that does not own the
            // first split account.
            if (accountingCircleRowPercentage2 != null)
            {
                if (account.GetSplits().Contains(firstSplitAccount))
                {
                    AssignLinksSplit(
                        accountingCircleRow.GetAccountingRowAccounts().Single(
                            ra => ra.Account == accountContra),
                        accountingCircleRowPercentage2.GetAccountingRowAccounts().Single(
                            ra => ra.Account == secondSplitAccount));
                }
                else
                {
                    AssignLinksSplit(
                        accountingCircleRow.GetAccountingRowAccounts().Single(ra => ra.Account == account),
                        accountingCircleRowPercentage2.GetAccountingRowAccounts().Single(
                            ra => ra.Account == secondSplitAccount));
                }

                accountingCircle.Add(accountingCircleRowPercentage2);
            }
        }

        /// <summary>
        /// Builds one circle per importable row and links reversal rows to the circle they cancel.
        /// Progress counts every row, including rows that end without a circle.
        /// </summary>
        private void CreateAccountingCirclesNonConsolidated(
            IEnumerable<IIORowDatevBookStack> ioRowDatevBookStackRows, AccountingCircleBuilderResult result)
        {
            var toImport = ioRowDatevBookStackRows.Where(rd => rd.CanImport).ToList();
            foreach (var importRow in toImport)
            {
                CreateAccountingCircle(importRow, result);
                if (importRow.HasAccountingCircle && importRow.IsGeneralReversalAffair)
                {
                    TryAssignBellaZoCancelationInformation(importRow.GetAccountingCircle(), new[] {importRow});
                }

                OnProgress(100 * ++_progress / _countCanImport);
            }
        }

        private AccountingCircleRow CreateAccountingRowPercentageAmountZero(IMainAccount account,
            IMainAccount accountContra, IIORowDatevBookStack importData,
            AccountingCircle accountingCircle, IAccountingUnit accountingUnit)
        {
            var accountingCircleRow = new AccountingCircleRow(accountingCircle, 0, accountingUnit, 0);
            AddMainAccount(account, importData.AccountingSide, accountingCircleRow);
            AddMainAccount(accountContra, importData.AccountingSide.Switch(), accountingCircleRow);
            return accountingCircleRow;
        }

        /// <summary>
        /// Converts the amount into the default unit with the row's factor and the unit's rounding,
        /// and keeps the original amount as the local amount; 100.00 at a factor of 0.9 gives
        /// 90.00.
        /// </summary>
        private AccountingCircleRow CreateAccountingRow(
            IMainAccount account, IMainAccount accountContra, decimal amount, IIORowDatevBookStack importData,
            AccountingCircle accountingCircle, IAccountingUnit accountingUnit)
        {
            var amountLocal = amount;
            amount = accountingUnit.Round(amountLocal * importData.FactorToDefaultAccountingUnit);
            var accountingCircleRow = new AccountingCircleRow(accountingCircle, amount, accountingUnit, amountLocal);
            CreateAccountingRowAccounts(
                accountingCircleRow, account, accountContra, importData, accountingCircle);
            return accountingCircleRow;
        }

        /// <summary>
        /// Fills a row from the import row's own accounts. The main account goes on the import side
        /// and the contra account on the other side. Each side then gets an open item when its
        /// account uses open items, and internal branches when requested. Each main account is
        /// added first because the branch checks read it back from the row.
        /// </summary>
        private void CreateAccountingRowAccounts(
            AccountingRow accountingRow, IIORowDatevBookStack importData, AccountingCircle accountingCircle)
        {
            var account = importData.GetBellaZoMainAccount();
            AddMainAccount(account, importData.AccountingSide, accountingRow);
            if (account.UseOpenItems)
            {
                AddOpenItem(
                    accountingRow, account, importData.AccountingSide, GetOpenItemNumber(importData),
                    importData.BookingText, accountingCircle.AccountingDate,
                    importData);
            }

            if (IsBranchToInternalRequested(account, importData))
            {
                AddBranchesToInternalAccounts(
                    importData, importData.AccountingSide, accountingRow, account);
            }

            account = importData.GetBellaZoMainAccountContra();
            AddMainAccount(account, importData.AccountingSide.Switch(), accountingRow);
            if (account.UseOpenItems)
            {
                AddOpenItem(
                    accountingRow, account, importData.AccountingSide.Switch(), GetOpenItemNumber(importData),
                    importData.BookingText, accountingCircle.AccountingDate,
                    importData);
            }

            if (IsBranchToInternalRequested(account, importData))
            {
                AddBranchesToInternalAccounts(
                    importData, importData.AccountingSide.Switch(), accountingRow, account);
            }
        }

        /// <summary>
        /// Same order of steps as the overload above, but with the given account and contra
        /// account; the split rows are built through it.
        /// </summary>
        private void CreateAccountingRowAccounts(
            AccountingRow accountingRow, IMainAccount account, IMainAccount accountContra,
            IIORowDatevBookStack importData, AccountingCircle accountingCircle)
        {
            var accountingSide = importData.AccountingSide;
            AddMainAccount(account, accountingSide, accountingRow);
            if (account.UseOpenItems)
            {
                AddOpenItem(
                    accountingRow, account, accountingSide, GetOpenItemNumber(importData),
                    importData.BookingText, accountingCircle.AccountingDate,
                    importData);
            }

            if (IsBranchToInternalRequested(account, importData))
            {
                AddBranchesToInternalAccounts(
                    importData, accountingSide, accountingRow, account);
            }

            accountingSide = accountingSide.Switch();
            AddMainAccount(accountContra, accountingSide, accountingRow);
            if (accountContra.UseOpenItems)
            {
                AddOpenItem(
                    accountingRow, accountContra, accountingSide, GetOpenItemNumber(importData),
                    importData.BookingText, accountingCircle.AccountingDate,
                    importData);
            }

            if (IsBranchToInternalRequested(accountContra, importData))
            {
                AddBranchesToInternalAccounts(
                    importData, accountingSide, accountingRow, accountContra);
            }
        }

        /// <summary>
        /// In the default unit both amounts are the import amount. Otherwise a nonzero AmountBase
        /// from the file is used as the converted amount, and if there is none the amount is
        /// converted with the factor: 100.00 at 0.9 gives 90.00.
        /// </summary>
        private void CreateSingleAccountingCircleRow(
            AccountingCircle accountingCircle, IIORowDatevBookStack importData, IAccountingUnit accountingUnit)
        {
            var amount = importData.Amount;
            var amountCopy = amount;
            if (!accountingUnit.IsDefault)
                amount = importData.AmountBase != 0 ? importData.AmountBase : accountingUnit.Round(amountCopy * importData.FactorToDefaultAccountingUnit);
            var accountingCircleRow = new AccountingCircleRow(accountingCircle, amount, accountingUnit, amountCopy);
            CreateAccountingRowAccounts(accountingCircleRow, importData, accountingCircle);
            accountingCircle.Add(accountingCircleRow);
        }

        /// <summary>
        /// Adds a split rule to both accounts and collects it for the result.
        /// Condition.IsValidOperationIf fails the call if the split account is already a split of
        /// the main account.
        /// </summary>
        private void CreateSplitRule(IMainAccount mainAccount, IMainAccount splitAccount)
        {
            Condition.IsValidOperationIf(!mainAccount.GetSplits().Contains(splitAccount), "Die Splittbuchungsregel existiert bereits!");
            var newRule = new Rule(RuleType.Split, mainAccount, splitAccount);
            mainAccount.Add(newRule);
            splitAccount.Add(newRule);
            _missingAccountRules.Add(newRule);
        }

        /// <summary>
        /// Takes the difference account from the client's payment setting selected by Recent; with
        /// no setting the result is null.
        /// </summary>
        private IMainAccount GetAccountDifferenceDiscount()
        {
            return PluginModelFacade.GetAvailable<PaymentSetting>()
                .Where(s => s.MandatoryClient == _mandatoryClient)
                .Recent()
                .GetIfNotNull(s => s.Difference);
        }

        /// <summary>
        /// All rows must refer to the same original circle, or Single throws. The method returns
        /// null when there is none, when it is a cancellation itself, or when it was already
        /// canceled in this run.
        /// </summary>
        private AccountingCircle GetAccountingCircleToCancel(IIORowDatevBookStack[] ioRowDatevBookStacks)
        {
            var accountingCircle = ioRowDatevBookStacks
                .Select(r => r.AccountingCircleForBellaZoId).Distinct().Single();
            if (accountingCircle == null || accountingCircle.IsCancelation ||
                _accountingCirclesCanceled.Contains(accountingCircle)) return null;
            return accountingCircle;
        }

        /// <summary>
        /// Gives back the circle to cancel only if the comparator confirms that the new circle
        /// matches it as a cancellation.
        /// </summary>
        private AccountingCircle GetAccountingCircleToCancelVerified(
            IIORowDatevBookStack[] rawData, AccountingCircle cancelingAccountingCircle)
        {
            var accountingCircleToCancel = GetAccountingCircleToCancel(rawData);
            if (accountingCircleToCancel == null) return null;
            if (VerifyAccountingCircleToCancel(cancelingAccountingCircle, accountingCircleToCancel))
                return accountingCircleToCancel;
            return null;
        }

        /// <summary>
        /// Returns the account booked for each of the given types that the row books on this side.
        /// </summary>
        private static IEnumerable<IAccount> GetAccounts(
            IAccountType[] accountTypes, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            return accountTypes
                .Where(accountType => accountingRow.Books(accountType, accountingSide))
                .Select(accountType => accountingRow.GetAccount(accountType, accountingSide));
        }

        /// <summary>
        /// Returns the first 0% split of the main account and of the contra account, for each side
        /// that has one, so the list holds zero, one or two accounts.
        /// </summary>
        private static IEnumerable<IMainAccount> GetAccountsSplitPercentageZero(IIORowDatevBookStack importData)
        {
            var list = new List<IMainAccount>();
            var account = importData.GetBellaZoMainAccount();
            if (Has0PercentageAccount(account))
            {
                list.Add(GetFirstAccountPercentageZero(account));
            }

            account = importData.GetBellaZoMainAccountContra();
            if (Has0PercentageAccount(account))
            {
                list.Add(GetFirstAccountPercentageZero(account));
            }

            return list;
        }

        /// <summary>
        /// Takes only mappings with a tax-rate key and a non-automatic Datev account. ToDictionary
        /// throws on a duplicate key.
        /// </summary>
        private Dictionary<KeyTaxRatePercentage, IMainAccount> GetAccountsTaxRatePercentage()
        {
            return PluginServices.GetAvailableAccountMappingsToBellaZo(_mandatoryClient)
                .Where(m =>
                    m.AccountDatev.KeyTaxRatePercentage != KeyTaxRatePercentage.None && !m.AccountDatev.IsAutomatic)
                .ToList()
                .ToDictionary(
                    mapping => mapping.AccountDatev.KeyTaxRatePercentage,
                    mapping => (IMainAccount) mapping.AccountBellaZo);
        }

        /// <summary>
        /// Load is called for the key links before the mappings' links are read. Links of automatic
        /// Datev accounts are left out, and a key linked twice makes ToDictionary throw.
        /// </summary>
        private Dictionary<IAccountingKey, IMainAccount> GetAccountingKeyLinks()
        {
            var accountMappings = PluginServices.GetAvailableAccountMappingsToBellaZo(_mandatoryClient);
            PluginModelFacade.Load<IDatevAccountMappingAccountingKeyLink>();
            var keyLinks = accountMappings.Where(m =>
                m.GetAvailableAccountingKeyLinks.Any() && !m.AccountDatev.IsAutomatic).SelectMany(l =>
                l.GetAvailableAccountingKeyLinks).ToArray();
            return keyLinks.ToDictionary(link => link.AccountingKey, link => (IMainAccount) link.BellaZoAccount);
        }

        private IEnumerable<IMainAccount> GetAccountsToSplit(IIORowDatevBookStack importData)
        {
            if (importData.HasAccountingKey &&
                !AccountingKeyUtil.IsGeneralReversalAffair(importData.AccountingKey))
            {
                if (AccountingKeyUtil.IsAnyEuOrEu13bAffair(importData.AccountingKey))
                    return GetAccountsToSplitForEuOrEu13bAffair(importData);
                return new[]
                {
                    GetAccountToSplit(AccountingKeyUtil.TranslateToKeyTaxRatePercentage(importData.AccountingKey))
                };
            }
            
            return GetAccountsToSplitForAutomaticAccounts(importData);
        }

        /// <summary>
        /// Keys with sub keys never map to one account here; their accounts come from the sub keys.
        /// </summary>
        private IMainAccount GetAccountToSplit(IAccountingKey accountingKey, IIORowDatevBookStack importData)
        {
            if (accountingKey == null) return null;
            if (accountingKey.HasSubKeys) return null;
            if (_accountingKeyLinks.TryGetValue(accountingKey, out var account))
            {
                return account;
            }

            return null;
        }

        private IMainAccount GetAccountsToSplit(IDatevAccount datevAccount)
        {
            _accountsTaxRatePercentage.TryGetValue(datevAccount.KeyTaxRatePercentage, out var account);
            return account;
        }

        private IEnumerable<IMainAccount> GetAccountsToSplitForAutomaticAccounts(IIORowDatevBookStack importData)
        {
            var assignedAccounts = new List<IMainAccount>();
            if (importData.Account.IsAutomatic)
            {
                assignedAccounts.Add(GetAccountsToSplit(importData.Account));
            }

            if (importData.AccountContra.IsAutomatic)
            {
                assignedAccounts.Add(GetAccountsToSplit(importData.AccountContra));
            }

            return assignedAccounts;
        }

        private IEnumerable<IMainAccount> GetAccountsToSplitForEuOrEu13bAffair(IIORowDatevBookStack importData)
        {
            var assignedAccounts = new List<IMainAccount>();
            var keyTaxRate = AccountingKeyUtil.TranslateToKeyTaxRatePercentage(importData.AccountingKey);
            if (AccountingKeyUtil.IsAnyOnlySalesTaxEuOrEu13bAffair(importData.AccountingKey))
            {
                assignedAccounts.Add(GetAccountToSplit(
                    AccountingKeyUtil.MapToIndividualKeyIfRequested(keyTaxRate)));
            }
            else
            {
                keyTaxRate = AccountingKeyUtil.TranslateToFirstKeyTaxRatePercentagePreAndSalesTax(keyTaxRate);
                assignedAccounts.Add(GetAccountToSplit(keyTaxRate));
                assignedAccounts.Add(
                    GetAccountToSplit(
                        AccountingKeyUtil.MapToIndividualKeyIfRequested(
                            AccountingKeyUtil.TranslateToCorrespondingKeyTaxRatePercentagePreAndSalesTax(
                                keyTaxRate))));
            }

            return assignedAccounts;
        }

        private IMainAccount GetAccountToSplit(KeyTaxRatePercentage keyTaxRatePercentage)
        {
            _accountsTaxRatePercentage.TryGetValue(keyTaxRatePercentage, out var account);
            return account;
        }

        /// <summary>
        /// Unlike the difference account, this takes the last matching payment setting in
        /// enumeration order.
        /// </summary>
        private IInternalAccountType GetAccountTypeMandates()
        {
            return PluginModelFacade.GetAvailable<PaymentSetting>().Where(
                    s => s.MandatoryClient == _mandatoryClient)
                .LastOrDefault()
                .GetIfNotNull(s => s.Mandates);
        }

        /// <summary>
        /// Callers check Has0PercentageAccount first; First throws if there is no 0% split.
        /// </summary>
        private static IMainAccount GetFirstAccountPercentageZero(IMainAccount acount)
        {
            return acount.GetSplits().First(s => s.PercentBook == 0);
        }

        private IEnumerable<IAccount> GetInternalAccountsByAccountingSide(
            AccountingRow accountingRow, AccountingSide accountingSide)
        {
            return accountingRow.GetInternalAccountingRowAccounts().Where(ra => ra.Side == accountingSide)
                .Select(ra => ra.Account);
        }

        /// <summary>
        /// Uses the row's open item number if present. Otherwise it builds "account-contra-text",
        /// for example "1200-10000-Rent". The two numbers swap to "10000-1200-Rent" when only the
        /// contra's BellaZo account uses open items, so the number starts with the open-item side.
        /// LeftMax(32) limits the length.
        /// </summary>
        private static string GetOpenItemNumber(IIORowDatevBookStack importData)
        {
            if (importData.HasOpenItemNumber) return importData.OpenItemNumber;
            var text = importData.Account.Number + "-" + importData.AccountContra.Number;
            if (importData.GetBellaZoMainAccountContra().UseOpenItems && !importData.GetBellaZoMainAccount().UseOpenItems)
            {
                text = importData.AccountContra.Number + "-" + importData.Account.Number;
            }

            text = (text + "-" + importData.BookingText).LeftMax(32);
            return text;
        }

        private DateTime GetAccountingDate(IIORowDatevBookStack importData)
        {
            if (!IsOverridingAccountingDate) return importData.AccountingDate;
            return _settings.AccountingDate;
        }

        /// <summary>
        /// Returns only the mandate account when mandate branching applies to this side. Otherwise
        /// it returns the cost center and cost object, each taken from the default mapping if one
        /// is set and from the row if not, plus the row's extra internal accounts that have a
        /// mapping. Branch rules are checked only when a main account is passed.
        /// </summary>
        private IEnumerable<IInternalAccount> GetBellaZoInternalAccounts(IIORowDatevBookStack importData,
            AccountingRow accountingRow, AccountingSide accountingSide, IMainAccount mainAccount = null)
        {
            if (IsBranchToMandateAccountRequested(importData, accountingRow, accountingSide))
                return new[] {importData.MandateAccount};
            var internalAccounts = new List<IInternalAccount>();
            if (_settings.ProcessCostCenter && importData.HasCostCenter)
            {
                var account = _settings.MappingDefaultCostCenter == null
                    ? importData.GetBellaZoAccountCostCenter()
                    : (IInternalAccount)_settings.MappingDefaultCostCenter.AccountBellaZo;
                if (account != null)
                {
                    internalAccounts.Add(account);
                    if (_createMissingBranchRulesForKost1)
                        CheckRequestedRule(mainAccount, account);
                }
            }

            if (_settings.ProcessCostObject && importData.HasCostObject)
            {
                var account = _settings.MappingDefaultCostObject == null
                    ? importData.GetBellaZoAccountCostObject()
                    : (IInternalAccount)_settings.MappingDefaultCostObject.AccountBellaZo;
                if (account != null)
                {
                    internalAccounts.Add(account);
                    if (_createMissingBranchRulesForKost2)
                        CheckRequestedRule(mainAccount, account);
                }
            }

            internalAccounts.AddRange(
                importData.AdditionalInternalAccounts.Where(
                    a => importData.ImportInformation.HasAccountMapping(a)).Select(
                    a => importData.ImportInformation.GetAccountMapping(a).AccountBellaZo).OfType<IInternalAccount>());
            return internalAccounts;
        }

        /// <summary>
        /// Runs only when every row refers to an original circle. When all rows are reversals
        /// already inverted by the import, the inversion may be reset instead. When no row is
        /// inverted, rows are switched to match negative original rows. A mix of inverted and
        /// non-inverted rows is left unchanged.
        /// </summary>
        private void HandleSwitchAccountingSideInverseAmountIfRequested(IIORowDatevBookStack[] ioRowDatevBookStacks)
        {
            if (ioRowDatevBookStacks.Any(r => r.AccountingCircleForBellaZoId == null)) return;
            if (ioRowDatevBookStacks.All(row => row.IsGeneralReversalAffair))
            {
                if (ioRowDatevBookStacks.All(row => row.AreAccountingSideAndAmountByImportInverted))
                {
                    ResetAccountingSideAndAmountInversionWhenGeneralReversalIsRequested(ioRowDatevBookStacks);
                    return;
                }
            }

            if (ioRowDatevBookStacks.All(row => !row.AreAccountingSideAndAmountByImportInverted))
            {
                SwitchAccountingSideInverseAmountIfRequested(ioRowDatevBookStacks);
            }
        }

        private void HandleIfIsUnchangedFromPreviousBellaZoExport(IIORowDatevBookStack[] ioRowDatevBookStackRows)
        {
            Condition.IsValidOperationIf(ioRowDatevBookStackRows.Select(r => r.AccountingCircleForBellaZoId).Distinct()
                .IsSingle());
            var accountingCircle = ioRowDatevBookStackRows.Select(r => r.AccountingCircleForBellaZoId).Distinct()
                .Single();
            if (accountingCircle == null) return;
            if (!ioRowDatevBookStackRows.All(r => r.HasAccountingCircle)) return;
            if (ioRowDatevBookStackRows.All(r => r.IsGeneralReversalAffair))
            {
                if (!accountingCircle.IsCancelation) return;
                HandleIfIsUnchangedFromPreviousBellaZoExport(accountingCircle, ioRowDatevBookStackRows);
            }
            else if (ioRowDatevBookStackRows.None(r => r.IsGeneralReversalAffair))
            {
                HandleIfIsUnchangedFromPreviousBellaZoExport(accountingCircle, ioRowDatevBookStackRows);
            }
        }

        private void HandleIfIsUnchangedFromPreviousBellaZoExport(
            AccountingCircle existing, IIORowDatevBookStack[] ioRowDatevBookStackRows)
        {
            var importCandidate = ioRowDatevBookStackRows.Select(r => r.GetAccountingCircle()).Distinct()
                .Single();
            if (importCandidate == null) return;
            if (AreEquals(importCandidate, existing))  
            {
                foreach (var datevRow in ioRowDatevBookStackRows)
                {
                    datevRow.FullImportInformation.SkipImportIsFromPreviousBellaZoExport =
                        true;
                }
            }
        }

        private bool AreEquals(AccountingCircle importCandidate, AccountingCircle existing)
        {
            return new AccountingCircleComparator().AreEqual(importCandidate, existing) &&
                   importCandidate.AccountingDate == existing.AccountingDate &&
                   importCandidate.DocumentNumber ==
                   DocumentField1Adapter.EnforceValidity(existing.DocumentNumber).LeftMax(
                       (int)_settings.DatevFormat.DatevFormatSpecification.GetFieldSpecification(DatevField.DocumentField1)
                           .MaxLength);
        }

        /// <summary>
        /// True if any split of the account books 0%.
        /// </summary>
        private static bool Has0PercentageAccount(IMainAccount account)
        {
            return account.GetSplits().Any(split => split.PercentBook == 0);
        }

        /// <summary>
        /// A mandate branch is possible only when the main account is in the mandate account's set.
        /// </summary>
        private static bool HasBranchRuleToMandateAccount(IMainAccount mainAccount, IInternalAccount mandateAccount)
        {
            return mandateAccount.GetSet().OfType<IMainAccount>().Any(a => a == mainAccount);
        }

        /// <summary>
        /// Same check, but the main account is read from the given side of the row.
        /// </summary>
        private static bool HasBranchRuleToMandateAccount(
            IInternalAccount mandateAccount, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            var mainAccount = accountingRow.GetMainAccountingRowAccount(accountingSide).MainAccount;
            return mandateAccount.GetSet().OfType<IMainAccount>().Any(a => a == mainAccount);
        }

        /// <summary>
        /// Resets all run state. The client is set first because the lookups after it filter by it.
        /// Load runs before the keys are read. The canceled-circle and rule lists start empty on
        /// each call.
        /// </summary>
        private void Initialize(ImportParameter importParameter)
        {
            _mandatoryClient = importParameter.MandatoryClient;
            _accountingUnits = PluginModelFacade.GetAvailable<IAccountingUnit>();
            _accountsTaxRatePercentage = GetAccountsTaxRatePercentage();
            _accountingCirclesCanceled = new List<AccountingCircle>();
            _accountDifferenceDiscount = GetAccountDifferenceDiscount();
            _accountTypeMandetes = GetAccountTypeMandates();
            _createMissingBranchRulesForKost1 = importParameter.CreateMissingBranchRulesForKost1;
            _createMissingBranchRulesForKost2 = importParameter.CreateMissingBranchRulesForKost2;
            _missingAccountRules = new List<Rule>();
            PluginModelFacade.Load<IAccountingKey>();
            _configuredAccountingKeys = PluginModelFacade.GetAvailable<IAccountingKey>().ToArray();
            _accountingKeyLinks = GetAccountingKeyLinks();
        }

        /// <summary>
        /// Branches are added only if the row has internal accounts or a BellaZo identity, and
        /// either a mandate branch applies or the main account type allows an internal type other
        /// than mandates. With no mandate type configured, every internal type counts.
        /// </summary>
        private bool IsBranchToInternalRequested(IMainAccount account, IIORowDatevBookStack importData)
        {
            return (importData.HasAnyBellaZoInternalAccount || importData.HasBellaZoIdentity) &&
                   (IsBranchToMandateAccountRequested(account, importData) ||
                    IsBranchToInternalRequestedIgnoreMandateAccountType(account));
        }

        private bool IsBranchToInternalRequestedIgnoreMandateAccountType(IMainAccount main)
        {
            return main.Type.GetSet().OfType<IInternalAccountType>().Any(at => at != _accountTypeMandetes);
        }

        /// <summary>
        /// Mandate branches need a configured mandate type, a main account that uses open items, a
        /// mandate account on the row and a branch rule between the two.
        /// </summary>
        private bool IsBranchToMandateAccountRequested(IMainAccount mainAccount, IIORowDatevBookStack importData)
        {
            return AreMandatesConfigured && mainAccount.UseOpenItems && importData.HasMandateAccount &&
                   HasBranchRuleToMandateAccount(mainAccount, importData.MandateAccount);
        }

        private bool IsBranchToMandateAccountRequested(
            IIORowDatevBookStack importData, AccountingRow accountingRow, AccountingSide accountingSide)
        {
            return AreMandatesConfigured &&
                   accountingRow.GetMainAccountingRowAccount(accountingSide).MainAccount.UseOpenItems &&
                   importData.HasMandateAccount &&
                   HasBranchRuleToMandateAccount(importData.MandateAccount, accountingRow, accountingSide);
        }

        /// <summary>
        /// Disabled-automatic keys never split. Otherwise the result is true for any row with an
        /// automatic account, or for a row with a key, no automatic account and no general reversal
        /// key; the last clause stands alone because &amp;&amp; binds tighter than ||.
        /// </summary>
        private static bool IsSplitToPercentageAccountRequestedByDatev(IIORowDatevBookStack importData)
        {
            if (AccountingKeyUtil.IsAnyDisableAutomaticAffair(importData.AccountingKey)) return false;
            return importData.HasAccountingKey && !importData.HasAutomaticAccount &&
                   !AccountingKeyUtil.IsGeneralReversalAffair(importData.AccountingKey) || importData.HasAutomaticAccount;
        }

        /// <summary>
        /// True when the main account uses splits on the import side or the contra account uses
        /// splits on the other side.
        /// </summary>
        private static bool IsSplitToPercentageAccountRequestedByBellaZo(IIORowDatevBookStack importData)
        {
            return importData.GetBellaZoMainAccount().UseSplits(importData.AccountingSide) ||
                   importData.GetBellaZoMainAccountContra()
                       .UseSplits(importData.AccountingSide.Switch());
        }

        private void OnProgress(int percentage)
        {
            Progress?.Invoke(this, new TypedEventArgs<int>(percentage));
        }

        /// <summary>
        /// Default cost-center handling applies only when the row's cost center is the Datev
        /// account of the default mapping.
        /// </summary>
        private bool ProcessCostCenterByDefault(IIORowDatevBookStack importData)
        {
            return _settings.ProcessCostCenter && importData.HasCostCenter && _settings.MappingDefaultCostCenter != null &&
                   importData.AccountCostCenter == _settings.MappingDefaultCostCenter.AccountDatev;
        }

        private bool ProcessCostObjectByDefault(IIORowDatevBookStack importData)
        {
            return _settings.ProcessCostObject && importData.HasCostObject && _settings.MappingDefaultCostObject != null &&
                   importData.AccountCostObject == _settings.MappingDefaultCostObject.AccountDatev;
        }

        /// <summary>
        /// If a matching original circle is found, the new circle records its Id and the original
        /// is marked as canceled for this run. If not, but the rows carry identities, a new data
        /// entry copied from the last one adds the canceled journal numbers to the memo.
        /// </summary>
        private void TryAssignBellaZoCancelationInformation(
            AccountingCircle cancelingAccountingCircle, IIORowDatevBookStack[] ioRowDatevBookStacks)
        {
            var accountingCircleToCancel = GetAccountingCircleToCancelVerified(ioRowDatevBookStacks, cancelingAccountingCircle);
            if (accountingCircleToCancel != null)
            {
                cancelingAccountingCircle.IdCanceled = accountingCircleToCancel.Id;
                _accountingCirclesCanceled.Add(accountingCircleToCancel);
                return;
            }

            if (ioRowDatevBookStacks.Any(d => d.HasBellaZoIdentity))
            {
                var last = cancelingAccountingCircle.GetLast();
                cancelingAccountingCircle.Add(new AccountingCircleData(
                    last.AccountingDate, last.DocumentDate, last.DocumentNumber, last.Text,
                    AddCancellationInformation(ioRowDatevBookStacks, last.Memo), last.UserCreation));
            }
        }

        /// <summary>
        /// Narrows the unlocked accounts of a type to those reachable from every known account's
        /// set. For a type carrying the year tag, when several remain, it keeps accounts numbered
        /// with the row's accounting year or tagged with it. The account is added only when exactly
        /// one remains. The cast assumes the row is a circle row.
        /// </summary>
        private static void TryComplete(
            IAccountType accountType, IAccount[] knownAccountsForSet, AccountingRow accountingRow,
            AccountingSide accountingSide)
        {
            var availableAccounts = accountType.GetAvailableAccounts()
                .Where(a => !a.IsLocked)
                .ToArray();
            foreach (var accountKnown in knownAccountsForSet)
            {
                var accountsToSearch = accountKnown.GetSet().Where(a => a.Type == accountType).ToList();
                availableAccounts = availableAccounts.Intersect(accountsToSearch).ToArray();
            }

            if (accountType.HasTag("Datev-Buchungsjahr") && availableAccounts.AreMultiple())
            {
                var accountingCircleRow = (AccountingCircleRow)accountingRow;
                var year = accountingCircleRow.AccountingDate.Year.ToString();
                availableAccounts = availableAccounts.Where(a => a.Number == year || a.HasTag("Datev-Buchungsjahr", year))
                    .ToArray();
            }
            if (availableAccounts.IsSingle()) accountingRow.Add(accountingSide, availableAccounts.Single());
        }

        /// <summary>
        /// Repeats passes over the allowed internal types that are not yet booked, as long as a
        /// pass adds accounts, since an account found for one type can narrow the candidates for
        /// another. Only types with rule types other than open-item types are tried.
        /// </summary>
        private static void TryCompleteInternalAccounts(AccountingRow accountingRow, AccountingSide accountingSide)
        {
            var possible = accountingRow.GetMainAccountingRowAccount(accountingSide)
                .AccountType.GetSet().OfType<IInternalAccountType>().ToArray();

            if (possible.Any())
            {
                IInternalAccount[] countInternalAccounts;
                do
                {
                    countInternalAccounts = accountingRow.GetInternalAccounts(accountingSide).ToArray();
                    foreach (var internalAccountType in possible)
                    {
                        if (!accountingRow.Books(internalAccountType, accountingSide))
                        {
                            if (internalAccountType.GetRuleAccountTypes().WhereNot(at => at.IsOpenItemType()).Any())
                                TryCompleteInternalBranchExtended(internalAccountType, accountingRow, accountingSide);
                        }
                    }
                }
                while (!accountingRow.GetInternalAccounts(accountingSide).Except(countInternalAccounts).None());
            }
        }

        /// <summary>
        /// Uses the accounts already booked for this type's rule types, leaving out open-item
        /// types, as the known accounts for TryComplete.
        /// </summary>
        private static void TryCompleteInternalBranchExtended(IInternalAccountType accountType,
            AccountingRow accountingRow, AccountingSide accountingSide)
        {
            var accountTypes = accountType.GetRuleAccountTypes().WhereNot(at => at.IsOpenItemType()).ToArray();
            if (accountTypes.Any())
            {
                var accounts = GetAccounts(accountTypes, accountingRow, accountingSide).ToArray();
                TryComplete(accountType, accounts, accountingRow, accountingSide);
            }
        }

        /// <summary>
        /// Tries to add a missing 0% split rule on each side and clears that side's missing flag
        /// when it succeeds. It returns false if either side fails, but still tries both.
        /// </summary>
        private bool TryCreateSplitRuleToAccount0Percent(IIORowDatevBookStack importData)
        {
            var result = true;
            var account = importData.GetBellaZoMainAccount();
            if (!ValidateSplitAccountPrecentageZero(account, importData.AccountingSide))
            {
                result = TryCreateSplitRuleToAccount0Percent(account);
                if (result)
                    importData.FullImportInformation.MissingSplitAccountPercentageZeroByBellaZoAccount = false;
            }

            account = importData.GetBellaZoMainAccountContra();
            if (!ValidateSplitAccountPrecentageZero(account, importData.AccountingSide.Switch()))
            {
                if (!TryCreateSplitRuleToAccount0Percent(account))
                {
                    result = false;
                }
                else
                {
                    importData.FullImportInformation.MissingSplitAccountPercentageZeroByBellaZoAccountContra = false;
                }
            }

            return result;
        }

        private bool TryCreateSplitRuleToAccount0Percent(IMainAccount account)
        {
            var assignedAccounts = account.Class.GetAvailableAccounts().OfType<IMainAccount>()
                // use only main accounts to split
                .Where(a => a.UseAnySplits).SelectMany(a => a.GetSplits())
                // use only accounts 0 %
                .Where(a => a.PercentBook == 0)
                // skip the accounts that are already bound by tax rate percentage
                .WhereNot(a => _accountsTaxRatePercentage.ContainsValue(a))
                .Distinct().ToList();

            // Exactly one candidate is needed; none or several leave the account without a rule
            // and the row is skipped.
            if (!assignedAccounts.IsSingle())
                return false;

            CreateSplitRule(account, assignedAccounts.Single());
            return true;
        }

        /// <summary>
        /// For each row, looks up the original row with the same journal. When that row's amount is
        /// negative, the import row's side is switched and its amounts are inverted so that it
        /// matches the original's direction.
        /// </summary>
        private void SwitchAccountingSideInverseAmountIfRequested(IIORowDatevBookStack[] ioRowDatevBookStacks)
        {
            var firstAccountingCircle = ioRowDatevBookStacks
                .Select(r => r.AccountingCircleForBellaZoId).Distinct().Single();
            foreach (var ioRowDatevBookStack in ioRowDatevBookStacks)
            {
                var accountingRow = firstAccountingCircle.GetAccountingRows().Single(
                    r => r.Journal == ioRowDatevBookStack.BellaZoIdentity);
                if (accountingRow.Amount < 0)
                {
                    ioRowDatevBookStack.SwitchAccountingSideInverseAmounts();
                }
            }
        }

        /// <summary>
        /// Undoes the import's inversion only when every row of the circle to cancel is negative
        /// and that circle has not canceled another one itself.
        /// </summary>
        private void ResetAccountingSideAndAmountInversionWhenGeneralReversalIsRequested(
            IIORowDatevBookStack[] rawData)
        {
            var accountingCircleToCancel = GetAccountingCircleToCancel(rawData);
            if (accountingCircleToCancel == null) return;
            if (accountingCircleToCancel.GetAccountingRows().All(
                row => row.Amount < 0.00M))
            {
                if (!accountingCircleToCancel.IdCanceled.HasValue)
                    foreach (var ioRowDatevBookStack in rawData)
                    {
                        ioRowDatevBookStack.ResetAccountingSideAndAmountInversion();
                    }
            }
        }

        /// <summary>
        /// Validates the circle for booking, where booking to locked periods depends on the user's
        /// access right. Each row without an import error gets the circle, whether all of it may be
        /// booked, and the validator's message.
        /// </summary>
        private void ValidateAndSetAccountingCircle(
            AccountingCircle accountingCircle, IEnumerable<IIORowDatevBookStack> rawData,
            AccountingCircleBuilderResult accountingCircleBuilderResult)
        {
            var validation = new AccountingCircleBookingValidator(
                true, PluginAuth.Access("accounting/book_locked"))
                    .Validate(new List<AccountingCircle> {accountingCircle});
            foreach (var data in rawData.WhereNot(data => data.FullImportInformation.HasImportError))
            {
                data.Set(accountingCircle, validation.AllowAllToBook,
                    AccountingCircleBookingValidatorMessageBuilder.NotAllowToBookToString(
                        validation, string.Empty));
            }
        }

        /// <summary>
        /// False only when the account uses splits on this side and has no 0% split; accounts
        /// without splits always pass.
        /// </summary>
        private static bool ValidateSplitAccountPrecentageZero(IMainAccount account, AccountingSide accountingSide)
        {
            if (account.UseSplits(accountingSide) && !Has0PercentageAccount(account)) return false;
            return true;
        }

        /// <summary>
        /// Checks the main side first and stops at the first failure, so at most one of the two
        /// missing flags is set per call.
        /// </summary>
        private static bool ValidateSplitAccountsPercentageZero(IIORowDatevBookStack importData)
        {
            if (!ValidateSplitAccountPrecentageZero(importData.GetBellaZoMainAccount(), importData.AccountingSide))
            {
                importData.FullImportInformation.MissingSplitAccountPercentageZeroByBellaZoAccount = true;
                return false;
            }

            if (!ValidateSplitAccountPrecentageZero(
                importData.GetBellaZoMainAccountContra(), importData.AccountingSide.Switch()))
            {
                importData.FullImportInformation.MissingSplitAccountPercentageZeroByBellaZoAccountContra = true;
                return false;
            }

            return true;
        }

        private bool ValidateTagCurrency(IIORowDatevBookStack rawData)
        {
            if (!SolverCurrencyTag.IsSupported(rawData.TagCurrency))
            {
                rawData.FullImportInformation.NotSupportedTagCurrency = true;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The first row's base-currency tag must be supported and must resolve to the default
        /// accounting unit; a failure is flagged on all given rows.
        /// </summary>
        private bool ValidateTagCurrencyBase(IIORowDatevBookStack[] rawData)
        {
            var firstRow = rawData.First();
            if (!SolverCurrencyTag.IsSupported(firstRow.TagCurrencyBase))
            {
                rawData.ToList().ForEach(rd => rd.FullImportInformation.NotSupportedTagCurrencyBase = true);
                return false;
            }

            if (SolverCurrencyTag.GetAccountingUnit(firstRow.TagCurrencyBase, _accountingUnits.ToArray()) != PluginDefaultAccountingUnitResolver.AccountingUnit)
            {
                rawData.ToList().ForEach(rd => rd.FullImportInformation.DefaultAccountingUnitMismatch = true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A missing circle on either side is never a match; otherwise the comparator gets the
        /// original circle first and the canceling circle second.
        /// </summary>
        private static bool VerifyAccountingCircleToCancel(AccountingCircle cancelingAccountingCircle, AccountingCircle accountingCircleToCancel)
        {
            if (cancelingAccountingCircle == null || accountingCircleToCancel == null)
                return false;
            return new AccountingCircleComparator().AreEqualAsToCancellation(
                accountingCircleToCancel, cancelingAccountingCircle);
        }
    }
}
