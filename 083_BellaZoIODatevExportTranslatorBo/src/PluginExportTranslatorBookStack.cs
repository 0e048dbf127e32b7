/*
 * Turns a set of accounting circles that share one Assessment into the rows of a delimited
 * booking-stack export. Translate writes a header row and a format row first, then hands each
 * circle to CreateDataRows. CreateDataRows classifies every non-split row with
 * GetExportLogicDetails and AssignAccountingKey, then either builds a data row through
 * CreateDataRow or stops at a single diagnostic entry that carries the ExportLogicDetails which
 * blocked the export. CreateDataRow walks the field specifications of
 * Format.DatevFormatSpecification in order and appends one formatted value per field, using the
 * Process helpers. Account translation goes through GetAvailableExportAccountMappings, and a
 * circle counts as canceling when its IdCanceled has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.IO.Datev.ExportTranslatorBookStack
{

    public sealed class PluginExportTranslatorBookStack : PluginExportTranslator, IPluginExportTranslatorBookStack
    {

        #region IPluginExportTranslatorBookStack Members

        /// <summary>
        /// Null arguments are rejected by Condition, and an empty array yields an empty list
        /// without header or format rows. Otherwise the result holds the header row, the format
        /// row, and then each circle's data or diagnostic entries, in input order. Progress is
        /// reported once per circle as an integer percentage: with four circles the reported values
        /// are 25, 50, 75 and 100, and with three they are 33, 66 and 100.
        /// </summary>
        public IEnumerable<IExportInformationBookStack> Translate(AccountingCircle[] accountingCircles, ExportParameter settings)
        {
            Condition.ArgumentIsNotNull(accountingCircles, "accountingCircles");
            Condition.ArgumentIsNotNull(settings, "settings");

            if (!accountingCircles.Any())
            {
                return new List<IExportInformationBookStack>();
            }

            Assessment assessment = accountingCircles.First().Assessment;

            Condition.ArgumentsAre(accountingCircles, ac => ac.Assessment == assessment, nameof(accountingCircles));

            int accountingCirclesCount = accountingCircles.Length;
            // The minimum and maximum accounting dates across all circles set the date range
            // written into the header row.
            DateTime minDate = accountingCircles.Min(c => c.AccountingDate);
            DateTime maxDate = accountingCircles.Max(c => c.AccountingDate);
            string tagAccountingPurpose = assessment?.TagAccountingPurpose() ?? AccountingPurposeHelper.TagAccountingPurposeIndependent;

            // The capacity is only a starting size. A circle can add several rows, so the list
            // grows past accountingCirclesCount + 1 when needed.
            var exportInformation = new List<IExportInformationBookStack>(accountingCirclesCount + 1);
            //Add header row at the beginning
            exportInformation.Add(new ExportInformationBookStack { Row = CreateHeaderRow(minDate, maxDate, SolverCurrencyTag.GetTag(PluginDefaultAccountingUnitResolver.AccountingUnit), tagAccountingPurpose), IsHeaderRow = true });
            // The format row always follows the header row, and the IsHeaderRow and IsFormatRow
            // flags let consumers tell both apart from data rows. The header's currency tag comes
            // from the default accounting unit, not from the rows.
            exportInformation.Add(new ExportInformationBookStack { Row = CreateFormatRow(), IsFormatRow = true });

            List<IExportInformationBookStack> exportRows = exportInformation;

            int index = 0;
            foreach (AccountingCircle accountingCircle in accountingCircles)
            {
                // The index is pre-incremented so that the last circle reports exactly 100.
                OnProgressNextIORow(100 * (++index) / accountingCirclesCount);
                try
                {
                    exportRows.AddRange(CreateDataRows(accountingCircle, settings));
                }
                catch (Exception ex)
                {
                    // The exception is written to the console and rethrown with its original
                    // stack. One failing circle therefore aborts the whole translation and no
                    // partial list is returned.
                    Console.WriteLine(ex);
                    throw;
                }
            }
            return exportRows;
        }

        #endregion

        /// <summary>
        /// Returns true only when the two sides together hold at most one account. One debit
        /// account with no credit account gives true, while one on each side, or two on the same
        /// side, gives false. The caller invokes this only when at least one side is non-empty.
        /// </summary>
        private static bool AreInternalBranchesUniqueTowardsDatev(AccountingRowAccount[] rowAccountsDebit, AccountingRowAccount[] rowAccountsCredit)
        {
            if (rowAccountsDebit.AreMultiple())
            {
                return false;
            }

            if (rowAccountsCredit.AreMultiple())
            {
                return false;
            }
            
            if (rowAccountsDebit.Any() && rowAccountsCredit.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both PaymentSettings and its Mandates must be non-null before the row is asked whether
        /// it books that mandate type.
        /// </summary>
        private bool AreSepaMandateInformationAvailable(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            return settings.PaymentSettings?.Mandates != null && accountingRow.Books(settings.PaymentSettings.Mandates);
        }

        /// <summary>
        /// Builds one export record whose Row is the full delimited line. The record also stores
        /// the resolved debit and credit mapping accounts, and any flag set by the cost field
        /// helper, for the caller to inspect. For each specification the first matching branch
        /// wins. A field that no branch claims receives CreateEmptyInformation, so the line always
        /// has one value per specification. tagGeneralReversal defaults to "0".
        /// </summary>
        private IExportInformationBookStack CreateDataRow(AccountingCircleRow accountingRow, decimal amount, string accountingKey, ExportParameter settings, string tagGeneralReversal = "0")
        {
            var record = new ExportInformationBookStack { AccountingRow = accountingRow };

            // Normalising null to empty lets AddQuotes and IsAnyEu13bAffair work on a real string.
            // An empty key is still written as a quoted empty field.
            accountingKey = accountingKey ?? string.Empty;

            bool isEu13b_accountingKey = AccountingKeyUtil.IsAnyEu13bAffair(accountingKey);

            // The StringBuilder capacity is only an initial size; the builder grows as formatted
            // values are appended.
            var sb = new StringBuilder(Format.DatevFormatSpecification.GetFieldSpecifications().Count());
            // The last specification is captured so that separators go between fields but not
            // after the final one.
            IDatevFieldSpecification lastDttField = Format.DatevFormatSpecification.GetFieldSpecifications().Last();

            string tagAccountingDate = string.Empty;
            foreach (var specification in Format.DatevFormatSpecification.GetFieldSpecifications())
            {
                // The signed amount decides the debit/credit tag in its own field, while the
                // amount fields themselves are written as absolute values.
                if (specification.DatevField == DatevField.AmountSales)
                {
                    sb.Append(ProcessAmountSales(amount, accountingRow));
                }
                else if (specification.DatevField == DatevField.TagDebitCredit)
                {
                    sb.Append(ProcessTagDebitCredit(amount).AddQuotes());
                }
                else if (specification.DatevField == DatevField.TagCurrency)
                {
                    sb.Append(ProcessTagCurrency(accountingRow.AccountingUnit).AddQuotes());
                }
                else if (specification.DatevField == DatevField.TagCurrencyBase)
                {
                    sb.Append(ProcessTagCurrencyBase(accountingRow.AccountingUnit).AddQuotes());
                }
                else if (specification.DatevField == DatevField.ExchangeRate)
                {
                    sb.Append(ProcessExchangeRate(accountingRow));
                }
                else if (specification.DatevField == DatevField.AmountSalesBase)
                {
                    sb.Append(ProcessAmountSalesBase(amount, accountingRow));
                }
                else if (specification.DatevField == DatevField.Account)
                {
                    // Assigning record.DatevAccount here is a side effect the record keeps after
                    // the row is built. ProcessAccount throws when the debit account has no
                    // mapping.
                    record.DatevAccount = ProcessAccount(accountingRow);
                    sb.Append(record.DatevAccount.Number);
                }
                else if (specification.DatevField == DatevField.AccountContra)
                {
                    record.DatevAccountContra = ProcessAccountContra(accountingRow);
                    sb.Append(record.DatevAccountContra.Number);
                }
                else if (specification.DatevField == DatevField.AccountingKey)
                {
                    sb.Append(accountingKey.AddQuotes());
                }
                else if (specification.DatevField == DatevField.DocumentDate)
                {
                    // The field holds the later of the two dates, formatted as day and month only.
                    // An accounting date on day 15 of month 3 with an earlier document date gives
                    // "1503".
                    if (accountingRow.AccountingDate.Date > accountingRow.DocumentDate.Date)
                    {
                        sb.Append(accountingRow.AccountingDate.ToString("ddMM"));
                    }
                    else
                    {
                        sb.Append(accountingRow.DocumentDate.ToString("ddMM"));
                    }
                }
                else if (specification.DatevField == DatevField.DocumentField1)
                {
                    sb.Append(ProcessDocumentField1(accountingRow, specification).AddQuotes());
                }
                else if (specification.DatevField == DatevField.BookingText)
                {
                    sb.Append(ProcessBookingText(accountingRow, specification).AddQuotes());
                }
                else if (settings.ExportDocuments && IsRequestedFieldDocumentInfoKind(specification, settings))
                {
                    sb.Append(ProcessDocumentInfoKind(accountingRow, settings).AddQuotes());
                }
                else if (settings.ExportDocuments && IsRequestedFieldDocumentInfoValue(specification, settings))
                {
                    sb.Append(ProcessDocumentInfoValue(accountingRow, specification, settings).AddQuotes());
                }
                else if (specification.DatevField == DatevField.CostCenter)
                {
                    // The cost center and cost object fields share one helper, which chooses the
                    // cost account type from specification.DatevField.
                    sb.Append(ProcessCostCenterCostObject(accountingRow, specification, record).AddQuotes());
                }
                else if (specification.DatevField == DatevField.CostObject)
                {
                    sb.Append(ProcessCostCenterCostObject(accountingRow, specification, record).AddQuotes());
                }
                else if (isEu13b_accountingKey && specification.DatevField == DatevField.Issue_LL)
                {
                    sb.Append(ProcessTagIssue13b(accountingRow));
                }
                else if (isEu13b_accountingKey && specification.DatevField == DatevField.FunctionAddOn_LL)
                {
                    sb.Append(ProcessFunctionAddOn13b(accountingKey));
                }
                else if (this.BaseSettings.ProcessBellaZoIdentity && specification.GetDefaultName() == "Zusatzinformation - Art " + this.BaseSettings.PairNumberAdditionalInformationBellaZoIdentity)
                {
                    sb.Append("BellaZo-Id".AddQuotes());
                }
                else if (this.BaseSettings.ProcessBellaZoIdentity && specification.GetDefaultName() == "Zusatzinformation - Inhalt " + this.BaseSettings.PairNumberAdditionalInformationBellaZoIdentity)
                {
                    sb.Append(ProcessBellaZoIdentity(accountingRow, specification).AddQuotes());
                }
                else if (specification.DatevField == DatevField.SepaMandateReference && AreSepaMandateInformationAvailable(accountingRow, settings))
                {
                    sb.Append(ProcessSepaMandate(accountingRow, settings).AddQuotes());
                }
                else if (specification.DatevField == DatevField.TagFixed)
                {
                    sb.Append("0");
                }
                else if (specification.DatevField == DatevField.ServiceDate)
                {
                    string value;
                    // The service date is left empty when both dates are identical or the
                    // accounting date falls on a later day. Otherwise the full accounting date is
                    // written as ddMMyyyy, for example day 1 of month 2 gives "0102" followed by
                    // the four-digit year.
                    if (accountingRow.AccountingDate == accountingRow.DocumentDate
                        || accountingRow.AccountingDate.Date > accountingRow.DocumentDate.Date)
                    {
                        value = CreateEmptyInformation(specification);
                    }
                    else
                    {
                        value = accountingRow.AccountingDate.ToString("ddMMyyyy");
                    }
                    // The value is kept so that the DateTaxPeriod field repeats it. This needs
                    // ServiceDate to come before DateTaxPeriod in the specification order;
                    // otherwise DateTaxPeriod receives the initial empty string.
                    tagAccountingDate = value;
                    sb.Append(tagAccountingDate);
                }
                else if (specification.DatevField == DatevField.DateTaxPeriod)
                {
                    sb.Append(tagAccountingDate);
                }
                else if (specification.DatevField == DatevField.TagGeneralReversal)
                {
                    sb.Append(tagGeneralReversal.AddQuotes());
                }
                else
                {
                    sb.Append(CreateEmptyInformation(specification));
                }

                // Equality with the captured last specification is what suppresses the trailing
                // separator.
                if (!specification.Equals(lastDttField))
                {
                    sb.Append(Format.DatevFormatSpecification.SeparatorFields);
                }
            }

            record.Row = sb.ToString();
            return record;
        }

        /// <summary>
        /// Writes a fixed label when the row's circle has an entry in settings.DocumentInfos, and
        /// an empty string otherwise.
        /// </summary>
        private static string ProcessDocumentInfoKind(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            if (!settings.DocumentInfos.ContainsKey(accountingRow.AccountingCircle))
            {
                return string.Empty;
            }
            return "Beleg";
        }

        /// <summary>
        /// Uses the document name when no other DocumentInfos entry shares it. Otherwise it uses
        /// the name from GetExportFileNameIfNameNotUnique, so two circles whose documents share a
        /// name both get the not-unique file name. The result is cut to the field's MaxLength.
        /// </summary>
        private static string ProcessDocumentInfoValue(AccountingCircleRow accountingRow, IDatevFieldSpecification specification, ExportParameter settings)
        {
            if (!settings.DocumentInfos.ContainsKey(accountingRow.AccountingCircle))
            {
                return string.Empty;
            }
            var documentInfo = settings.DocumentInfos[accountingRow.AccountingCircle];
            return (settings.DocumentInfos.Values.Where(di => di.Name == documentInfo.Name).IsSingle() ? documentInfo.Name : Documents.Lib.Util.GetExportFileNameIfNameNotUnique(documentInfo)).LeftMax((int)specification.MaxLength);
        }

        /// <summary>
        /// A DocumentInformationType field is requested only if one of its names equals the kind
        /// name followed by settings.PairNumberDocumentInfoDocuments. This lets the settings pick
        /// which numbered pair carries document data.
        /// </summary>
        private static bool IsRequestedFieldDocumentInfoKind(IDatevFieldSpecification specification, ExportParameter settings)
        {
            return specification.DatevField == DatevField.DocumentInformationType
                && specification.GetNames().Any(n => n == $"Beleginfo - Art {settings.PairNumberDocumentInfoDocuments}");
        }

        private static bool IsRequestedFieldDocumentInfoValue(IDatevFieldSpecification specification, ExportParameter settings)
        {
            return specification.DatevField == DatevField.DocumentInformationValue
                && specification.GetNames().Any(n => n == $"Beleginfo - Inhalt {settings.PairNumberDocumentInfoDocuments}");
        }

        /// <summary>
        /// The tax rate comes from the debit split account's mapping when that account's
        /// PercentBook is positive, and from the credit split account's mapping otherwise. First
        /// throws if the chosen account has no mapping. A canceling circle gets the
        /// general-reversal translation, and the second rate passed is always None.
        /// </summary>
        private IExportInformationBookStack CreateDataRowForEuOrEu13bOnlySalesTaxAffair(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            bool isCanceling = IsCancelingAccountingCircle(accountingRow.AccountingCircle);
            IMainAccount percentageAccountBellaZoDebit = accountingRow.GetSplit(AccountingSide.Debit).DebitAccount;
            IMainAccount percentageAccountBellaZoCredit = accountingRow.GetSplit(AccountingSide.Credit).CreditAccount;

            KeyTaxRatePercentage keyTaxRatePercentageToTranslate = percentageAccountBellaZoDebit.PercentBook > 0 ?
                GetAvailableExportAccountMappings().First(m => m.AccountBellaZo == percentageAccountBellaZoDebit).AccountDatev.KeyTaxRatePercentage
                : GetAvailableExportAccountMappings().First(m => m.AccountBellaZo == percentageAccountBellaZoCredit).AccountDatev.KeyTaxRatePercentage;

            string tagAccountingKey = isCanceling ?
                AccountingKeyUtil.TranslateToAccountingKeyGeneralReversal(keyTaxRatePercentageToTranslate, KeyTaxRatePercentage.None)
                : AccountingKeyUtil.TranslateToAccountingKey(keyTaxRatePercentageToTranslate, KeyTaxRatePercentage.None);

            return CreateDataRow(accountingRow, accountingRow.Amount, tagAccountingKey, settings);
        }

        /// <summary>
        /// Translates the debit split account's mapped rate into its pre-and-sales counterpart and
        /// passes both rates to the key translation. The canceling state selects the
        /// general-reversal form.
        /// </summary>
        private IExportInformationBookStack CreateDataRowForEuOrEu13bPreAndSalesTaxAffair(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            bool isCanceling = IsCancelingAccountingCircle(accountingRow.AccountingCircle);
            IMainAccount percentageAccountBellaZoDebit = accountingRow.GetSplit(AccountingSide.Debit).DebitAccount;

            KeyTaxRatePercentage keyTaxRatePercentageToTranslate = (GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == percentageAccountBellaZoDebit)?.AccountDatev).KeyTaxRatePercentage;
            KeyTaxRatePercentage keyTaxRatePercentageResult = AccountingKeyUtil.TranslateToKeyTaxRatePercentagePreAndSalesTax(keyTaxRatePercentageToTranslate);

            string tagAccountingKey = isCanceling ? AccountingKeyUtil.TranslateToAccountingKeyGeneralReversal(keyTaxRatePercentageToTranslate, keyTaxRatePercentageResult) : AccountingKeyUtil.TranslateToAccountingKey(keyTaxRatePercentageToTranslate, keyTaxRatePercentageResult);

            return CreateDataRow(accountingRow, accountingRow.Amount, tagAccountingKey, settings);
        }

        /// <summary>
        /// Produces the entries for one circle and stops at the first problem: unmapped accounts, a
        /// non-exportable row, a zero amount, a non-unique key or an unsupported case. In that case
        /// a diagnostic record is appended and the list is returned as it stands. Rows translated
        /// earlier stay in the result and later rows are not visited.
        /// </summary>
        private IEnumerable<IExportInformationBookStack> CreateDataRows(AccountingCircle accountingCircle, ExportParameter settings)
        {
            var exportInformation = new List<IExportInformationBookStack>();

            // Split accounts with a zero percentage are left out of this check, so such accounts
            // need no mapping. Any other main account without a mapping stops the circle before a
            // single row is built.
            var notMappedAccounts = GetNotMappedAccountsExcludeSplitt0Percentage(accountingCircle).ToArray();
            if (notMappedAccounts.Any())
            {
                var exportLogicDetail = new ExportInformationBookStack();
                exportLogicDetail.AddNotMapped(notMappedAccounts);
                // The diagnostic record points at the first row that uses the first unmapped
                // account. The cast throws InvalidCastException if that row is not an
                // AccountingCircleRow.
                exportLogicDetail.AccountingRow = (AccountingCircleRow)accountingCircle.GetAccountingRowAccounts(notMappedAccounts.First()).First().AccountingRow;
                exportInformation.Add(exportLogicDetail);
                return exportInformation;
            }

            bool isCanceling = IsCancelingAccountingCircle(accountingCircle);
            // Split rows are skipped because each split's amount and key are folded into its
            // source row below.
            foreach (AccountingCircleRow accountingRow in accountingCircle.GetAccountingRows().WhereNot(row => row.IsSplit))
            {
                AccountingCircleRow currentAccountingRow = accountingRow;
                ExportLogicDetails exportLogic = GetExportLogicDetails(accountingRow, settings);
                exportLogic.IsCanceling = IsCancelingAccountingCircle(currentAccountingRow.AccountingCircle);
                
                // A row that cannot be exported ends the circle with a diagnostic record holding
                // the full ExportLogicDetails.
                if (!exportLogic.CanExport)
                {
                    var exportLogicDetail = new ExportInformationBookStack
                    {
                        AccountingRow = currentAccountingRow,
                        ExportLogicDetails = exportLogic
                    };
                    exportInformation.Add(exportLogicDetail);
                    return exportInformation;
                }

                if (exportLogic.NonePercentageAccountsAffair
                    || exportLogic.SplitBothSidePercentageZero
                    || exportLogic.SplitOnlyOneSidePercentageZero)
                {
                    // In the zero-percentage cases, a row with a zero amount is reported rather
                    // than exported.
                    if (currentAccountingRow.Amount == 0.00m)
                    {
                        var exportLogicDetail = new ExportInformationBookStack
                        {
                            AccountingRow = currentAccountingRow,
                            ExportLogicDetails = exportLogic
                        };
                        exportInformation.Add(exportLogicDetail);
                        return exportInformation;
                    }

                    exportInformation.Add(CreateDataRow(currentAccountingRow, currentAccountingRow.Amount,
                        exportLogic.GetDatevAccountingKey(), settings, exportLogic.GetTagGeneralReversal()));
                }
                else if (exportLogic.SplitOneSideDifferentZero)
                {
                    // A net key writes the row amount alone, and any other key, or a null
                    // AccountingKey, adds the non-zero split's amount. A row of 100 with a split
                    // of 19 under a gross key therefore exports 119.
                    decimal amount = exportLogic.AccountingKey?.NetGross == NetGrossEnum.Net ? 
                        currentAccountingRow.Amount
                        : currentAccountingRow.Amount + currentAccountingRow.GetSplit(exportLogic.SplitSideDifferentZero).Amount;
                    exportInformation.Add(CreateDataRow(currentAccountingRow, amount,
                        exportLogic.GetDatevAccountingKey(), settings, exportLogic.GetTagGeneralReversal()));
                }
                else if (exportLogic.SplitBothSidesDifferentZero)
                {
                    // Both sides carry a non-zero split, so a single parent key is searched whose
                    // sub keys match the primary and corresponding keys. Exactly one candidate
                    // must be valid for the row's dates.
                    IAccountingKey[] subKeys = AccountingKeysWithSubKeys.Where(key => key.MatchSubKeys(
                        exportLogic.AccountingKey,
                        exportLogic.AccountingKeyCorresponding)).ToArray();
                    var unambiguimizer = new AccountingKeySelector();
                    if (!unambiguimizer.HasUniqueAccountingKey(subKeys, currentAccountingRow.AccountingDate, currentAccountingRow.DocumentDate))
                    {
                        exportLogic.AccountingKeyNotUnique = true;
                        var exportLogicDetail = new ExportInformationBookStack
                        {
                            AccountingRow = currentAccountingRow,
                            ExportLogicDetails = exportLogic
                        };
                        exportInformation.Add(exportLogicDetail);
                        return exportInformation;
                    }

                    var parentKey = unambiguimizer.GetAccountingKey(subKeys, currentAccountingRow.AccountingDate, currentAccountingRow.DocumentDate);
                    // For a gross parent key only the debit split's amount is added. A net parent
                    // key keeps the row amount.
                    decimal amount = parentKey.NetGross == NetGrossEnum.Net ? 
                        currentAccountingRow.Amount
                        : currentAccountingRow.Amount + currentAccountingRow.GetSplit(AccountingSide.Debit).Amount;
                    exportInformation.Add(CreateDataRow(currentAccountingRow, amount, parentKey.Key, settings, exportLogic.GetTagGeneralReversal()));
                }
                else
                {
                    // Any other combination of flags is marked as not supported and is reported by
                    // the check below.
                    exportLogic.CurrentlySupportedAndWellKnown = false;
                }

                if (!exportLogic.CurrentlySupportedAndWellKnown)
                {
                    var exportLogicDetail = new ExportInformationBookStack
                    {
                        AccountingRow = currentAccountingRow,
                        ExportLogicDetails = exportLogic
                    };
                    exportInformation.Add(exportLogicDetail);
                    return exportInformation;
                }

                // The logic details are attached to the data row just added, so each exported row
                // carries the classification that produced it.
                exportInformation.Last().ExportLogicDetails = exportLogic;
            }
            return exportInformation;
        }

        /// <summary>
        /// Classifies a row by its dates and by which sides carry splits. This sets exactly one of
        /// the case flags that CreateDataRows branches on, and resolves accounting keys where a
        /// split has a non-zero percentage. An accounting date 181 days after the document date
        /// sets both date flags, while 180 days sets only the first.
        /// </summary>
        private ExportLogicDetails GetExportLogicDetails(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            var exportLogicDetails = new ExportLogicDetails
            {
                IsAutomaticAccountAffair = this.IsDatevAutomaticAccountInvolved(accountingRow),
            };
            if (accountingRow.AccountingDate.Date > accountingRow.DocumentDate.Date)
            {
                exportLogicDetails.AccountingDateAfterDocumentDate = true;
                TimeSpan ts = accountingRow.AccountingDate.Date.Subtract(accountingRow.DocumentDate.Date);
                if (ts.TotalDays > 180)
                {
                    exportLogicDetails.AccountingDateAfterDocumentDateDifferedTooMuch = true;
                }
            }

            if (accountingRow.HasSplit(AccountingSide.Debit) && accountingRow.HasSplit(AccountingSide.Credit))
            {
                exportLogicDetails.SplitBothSides = true;
                // Both splits with zero percentage need no key. If exactly one side is zero, the
                // other side's key is resolved. If neither side is zero, the debit key becomes the
                // primary key and the credit key the corresponding key.
                if (accountingRow.BooksSplitPercentageZero(AccountingSide.Debit) && accountingRow.BooksSplitPercentageZero(AccountingSide.Credit))
                {
                    exportLogicDetails.SplitBothSidePercentageZero = true;
                }
                else if (accountingRow.BooksSplitPercentageZero(AccountingSide.Debit) || accountingRow.BooksSplitPercentageZero(AccountingSide.Credit))
                {
                    // If the debit split books zero percent, the credit side is the non-zero one;
                    // otherwise it is the debit side.
                    AccountingSide splitSideDifferentZero = accountingRow.BooksSplitPercentageZero(AccountingSide.Debit) ? AccountingSide.Credit : AccountingSide.Debit;
                    exportLogicDetails.SplitOneSideDifferentZero = true;
                    exportLogicDetails.SplitOneSidePercentageZero = true;
                    AssignAccountingKey(accountingRow, splitSideDifferentZero, exportLogicDetails, false);
                }
                else
                {
                    exportLogicDetails.SplitBothSidesDifferentZero = true;
                    AssignAccountingKey(accountingRow, AccountingSide.Debit, exportLogicDetails);
                    AssignAccountingKey(accountingRow, AccountingSide.Credit, exportLogicDetails, true);
                }
            }
            else
            {
                if (accountingRow.HasSplit(AccountingSide.Debit) || accountingRow.HasSplit(AccountingSide.Credit))
                {
                    // Only one side is split here, so GetSplitSide tells which one before its
                    // percentage is checked.
                    AccountingSide splitSide = accountingRow.GetSplitSide();
                    if (accountingRow.BooksSplitPercentageZero(splitSide))
                    {
                        exportLogicDetails.SplitOnlyOneSidePercentageZero = true;
                    }
                    else
                    {
                        AssignAccountingKey(accountingRow, splitSide, exportLogicDetails);
                    }
                }
                else
                {
                    // A row without any split is treated as involving no percentage accounts.
                    exportLogicDetails.NonePercentageAccountsAffair = true;
                }
            }
            return exportLogicDetails;
        }

        /// <summary>
        /// Records which side supplied the key, then looks up the split account's mapping and hands
        /// its keys to the selecting overload. SplitOneSideDifferentZero is set only when not both
        /// sides are split. A missing mapping sets NoneAccountMappingForPercentageAccount and
        /// leaves the key null.
        /// </summary>
        private void AssignAccountingKey(AccountingCircleRow accountingRow, AccountingSide splitSideDifferentZero, ExportLogicDetails exportLogicDetails, bool isCorrespondingKey = false)
        {
            if (!exportLogicDetails.SplitBothSides)
            {
                exportLogicDetails.SplitOneSideDifferentZero = true;
            }
            if (isCorrespondingKey)
            {
                exportLogicDetails.SplitSideCorresponding = splitSideDifferentZero;
            }
            else
            {
                exportLogicDetails.SplitSideDifferentZero = splitSideDifferentZero;
            }

            AccountingRow accountingRowSplitSide = accountingRow.GetSplit(splitSideDifferentZero);
            // The percentage account is read from the split row on its own side: debit account for
            // a debit split, credit account for a credit split.
            IMainAccount percentageAccountBellaZo = splitSideDifferentZero == AccountingSide.Debit ? accountingRowSplitSide.DebitAccount : accountingRowSplitSide.CreditAccount;
            IDatevAccountMapping datevAccountMapping = GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == percentageAccountBellaZo);
            if (datevAccountMapping == null)
            {
                exportLogicDetails.NoneAccountMappingForPercentageAccount = true;
                return;
            }
            AssignAccountingKey(datevAccountMapping.AccountingKeys.ToArray(), accountingRow, exportLogicDetails, isCorrespondingKey);
        }

        /// <summary>
        /// No candidates sets NoneAccountingKeyForPercentageAccount. More than one key valid for
        /// the row's dates sets AccountingKeyNotUnique. In both cases the key slot stays null and
        /// the flag is left for the caller to act on. Otherwise the selected key goes into the
        /// corresponding or the primary slot.
        /// </summary>
        private void AssignAccountingKey(IAccountingKey[] candidates, AccountingCircleRow accountingRow, ExportLogicDetails exportLogicDetails, bool isCorrespondingKey = false)
        {
            if (candidates.None())
            {
                exportLogicDetails.NoneAccountingKeyForPercentageAccount = true;
                return;
            }

            var selector = new AccountingKeySelector();
            if (!selector.HasUniqueAccountingKey(candidates, accountingRow.AccountingDate, accountingRow.DocumentDate))
            {
                exportLogicDetails.AccountingKeyNotUnique = true;
                return;
            }
            if (isCorrespondingKey)
            {
                exportLogicDetails.AccountingKeyCorresponding = selector.GetAccountingKey(candidates, accountingRow.AccountingDate, accountingRow.DocumentDate);
            }
            else
            {
                exportLogicDetails.AccountingKey = selector.GetAccountingKey(candidates, accountingRow.AccountingDate, accountingRow.DocumentDate);
            }
        }

        /// <summary>
        /// With a zero percentage account or a zero split amount, a single row keeps the main
        /// amount. Otherwise the mapped rate is translated into a key. A None rate or an empty key
        /// produces two rows, one for the main amount and one for the split amount. A usable key
        /// produces one row with the combined amount, so a main amount of 100 with a split of 19
        /// gives 119.
        /// </summary>
        private IEnumerable<IExportInformationBookStack> CreateDataRowsWithPercentageAccount(AccountingCircleRow accountingRow, AccountingSide splitSide, ExportParameter settings)
        {
            var result = new List<IExportInformationBookStack>();

            AccountingRow splitRow = accountingRow.GetSplit(splitSide);

            IMainAccount percentageAccountBellaZo = splitSide == AccountingSide.Debit ? splitRow.DebitAccount : splitRow.CreditAccount;

            bool isCanceling = IsCancelingAccountingCircle(accountingRow.AccountingCircle);

            if (percentageAccountBellaZo.PercentBook == 0.00m || splitRow.Amount == 0.00m)
            {
                // The fixed key strings here depend only on the canceling state and on whether an
                // automatic account is involved. A non-canceling row without an automatic account
                // gets an empty key.
                string tagAccountingKey = isCanceling ? "20" : string.Empty;
                if (this.IsDatevAutomaticAccountInvolved(accountingRow))
                {
                    tagAccountingKey = isCanceling ? "80" : "40";
                }
                result.Add(this.CreateDataRow(accountingRow, accountingRow.Amount, tagAccountingKey, settings));
            }
            else
            {
                KeyTaxRatePercentage keyTaxRatePercentageToTranslate = GetAvailableExportAccountMappings().First(m => m.AccountBellaZo == percentageAccountBellaZo).AccountDatev.KeyTaxRatePercentage;
                string tagAccountingKey = isCanceling ? 
                    AccountingKeyUtil.TranslateToAccountingKeyGeneralReversal(keyTaxRatePercentageToTranslate, KeyTaxRatePercentage.None) 
                    : AccountingKeyUtil.TranslateToAccountingKey(keyTaxRatePercentageToTranslate, KeyTaxRatePercentage.None);

                if (keyTaxRatePercentageToTranslate == KeyTaxRatePercentage.None || string.IsNullOrEmpty(tagAccountingKey))
                {
                    result.Add(CreateDataRow(accountingRow, accountingRow.Amount, tagAccountingKey, settings));
                    // The split row is cast to AccountingCircleRow for CreateDataRow, which throws
                    // InvalidCastException if the split is of another row type.
                    result.Add(CreateDataRow((AccountingCircleRow)splitRow, splitRow.Amount, tagAccountingKey, settings));
                }
                else
                {
                    tagAccountingKey = this.CustomizeAccountingKey(tagAccountingKey, accountingRow);
                    result.Add(CreateDataRow(accountingRow, accountingRow.Amount + splitRow.Amount, tagAccountingKey, settings));
                }
            }
            return result;
        }

        /// <summary>
        /// A key is returned unchanged unless an automatic account is involved. In that case a
        /// non-canceling row gets an empty key and a canceling row gets a fixed reversal string.
        /// </summary>
        private string CustomizeAccountingKey(string accountingKey, AccountingCircleRow accountingRow)
        {
            if (!this.IsDatevAutomaticAccountInvolved(accountingRow))
            {
                return accountingKey;
            }
            if (!IsCancelingAccountingCircle(accountingRow.AccountingCircle))
            {
                return string.Empty;
            }
            else
            {
                return "20";
            }
        }

        private static string CustomizeDocumentField1(string value)
        {
            return DocumentField1Adapter.EnforceValidity(value);
        }

        /// <summary>
        /// Keeps the row's internal accounts on the given side for which some mapping both matches
        /// the account and has the requested account type. The result is materialised as a list.
        /// </summary>
        private IEnumerable<AccountingRowAccount> GetInternalAccountingRowAccountsWithMapping(AccountingRow accountingRow, AccountingSide side, DatevAccountType datevAccountType)
        {
            return accountingRow.GetInternalAccountingRowAccounts().Where(ra => ra.Side == side && GetAvailableExportAccountMappings().Any(m => m.IsMappingTo(ra.Account) && m.AccountDatev.AccountType == datevAccountType)).ToList();
        }

        private static IEnumerable<IMainAccount> GetMainAccountsExcludeSplitt0Percentage(AccountingCircle accountingCircle)
        {
            // Keeps every non-split account and every split account whose PercentBook is not zero.
            return accountingCircle.GetMainAccounts().Where(a => !a.Split || (a.Split && a.PercentBook != 0.00m)).ToList();
        }

        private IEnumerable<IAccount> GetNotMappedAccountsExcludeSplitt0Percentage(AccountingCircle accountingCircle)
        {
            // Mapping is tested by equality with AccountBellaZo here, while other lookups in this
            // class use IsMappingTo.
            return GetMainAccountsExcludeSplitt0Percentage(accountingCircle).Where(a => GetAvailableExportAccountMappings().None(m => m.AccountBellaZo == a)).ToList();
        }

        private static bool IsCancelingAccountingCircle(AccountingCircle accountingCircle)
        {
            return accountingCircle.IdCanceled.HasValue;
        }

        private bool IsDatevAutomaticAccountInvolved(AccountingCircleRow accountingRow)
        {
            // First throws InvalidOperationException when the debit or credit account has no
            // mapping. The credit lookup is skipped when the debit mapping is already automatic.
            return GetAvailableExportAccountMappings().First(m => m.IsMappingTo(accountingRow.DebitAccount)).AccountDatev.IsAutomatic ||
                   GetAvailableExportAccountMappings().First(m => m.IsMappingTo(accountingRow.CreditAccount)).AccountDatev.IsAutomatic;
        }

        /// <summary>
        /// Requires splits on both sides, and no split account whose mapping is automatic. The
        /// debit account is paired with the credit rate, and the credit account with the debit
        /// rate. The case holds when one side's account books zero percent and the other side's
        /// rate is an EU or Eu13b sales tax rate. A missing mapping counts as rate None.
        /// </summary>
        private bool IsEuOrEu13bOnlySalesTaxAffair(AccountingCircleRow accountingRow)
        {
            if (!accountingRow.HasSplitOnBothSides())
            {
                return false;
            }
            IMainAccount percentageAccountBellaZoDebit = accountingRow.GetSplit(AccountingSide.Debit).DebitAccount;
            IMainAccount percentageAccountBellaZoCredit = accountingRow.GetSplit(AccountingSide.Credit).CreditAccount;

            IDatevAccount datevAccountDebit = GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == percentageAccountBellaZoDebit)?.AccountDatev;
            IDatevAccount datevAccountCredit = GetAvailableExportAccountMappings().FirstOrDefault(m => m.AccountBellaZo == percentageAccountBellaZoCredit)?.AccountDatev;
            // && binds tighter than ||, so the row is rejected when either mapped split account is
            // automatic.
            if (datevAccountDebit != null && datevAccountDebit.IsAutomatic || datevAccountCredit != null && datevAccountCredit.IsAutomatic)
            {
                return false;
            }

            KeyTaxRatePercentage keyTaxRatePercentageDebit = datevAccountDebit?.KeyTaxRatePercentage ?? KeyTaxRatePercentage.None;
            KeyTaxRatePercentage keyTaxRatePercentageCredit = datevAccountCredit?.KeyTaxRatePercentage ?? KeyTaxRatePercentage.None;

            return IsEuOrEu13bOnlySalesTaxAffair(percentageAccountBellaZoDebit, keyTaxRatePercentageCredit) || IsEuOrEu13bOnlySalesTaxAffair(percentageAccountBellaZoCredit, keyTaxRatePercentageDebit);
        }

        private static bool IsEuOrEu13bOnlySalesTaxAffair(IMainAccount accountBellaZo, KeyTaxRatePercentage keyTaxRatePercentage)
        {
            return accountBellaZo.PercentBook == 0.00m && AccountingKeyUtil.IsEuOrEu13bSalesTaxAffair(keyTaxRatePercentage);
        }

        /// <summary>
        /// Holds only when both sides are split, both split accounts have the same non-zero
        /// PercentBook, and both mapped rates are set. The debit rate must also equal the
        /// pre-and-sales counterpart of the credit rate. Percentages of 10 and 5 stop at the
        /// equality check. First throws if either split account has no mapping.
        /// </summary>
        private bool IsEuOrEu13bPreAndSalesTaxAffair(AccountingCircleRow accountingRow)
        {
            if (!accountingRow.HasSplit(AccountingSide.Debit) || !accountingRow.HasSplit(AccountingSide.Credit))
            {
                return false;
            }
            IMainAccount percentageAccountBellaZoDebit = accountingRow.GetSplit(AccountingSide.Debit).DebitAccount;
            IMainAccount percentageAccountBellaZoCredit = accountingRow.GetSplit(AccountingSide.Credit).CreditAccount;

            if (percentageAccountBellaZoDebit.PercentBook == 0.0m || percentageAccountBellaZoCredit.PercentBook == 0.0m)
            {
                return false;
            }
            if (percentageAccountBellaZoDebit.PercentBook != percentageAccountBellaZoCredit.PercentBook)
            {
                return false;
            }

            IDatevAccount datevAccountDebit = GetAvailableExportAccountMappings().First(m => m.AccountBellaZo == percentageAccountBellaZoDebit).AccountDatev;
            IDatevAccount datevAccountCredit = GetAvailableExportAccountMappings().First(m => m.AccountBellaZo == percentageAccountBellaZoCredit).AccountDatev;
            if (datevAccountDebit.KeyTaxRatePercentage == KeyTaxRatePercentage.None || datevAccountCredit.KeyTaxRatePercentage == KeyTaxRatePercentage.None)
            {
                return false;
            }

            return datevAccountDebit.KeyTaxRatePercentage == AccountingKeyUtil.TranslateToCorrespondingKeyTaxRatePercentagePreAndSalesTax(datevAccountCredit.KeyTaxRatePercentage);
        }

        private static bool IsForeignCurrency(IAccountingUnit accountingUnit)
        {
            // A unit counts as foreign only if it is not the default unit and SolverCurrencyTag
            // supports it. An unsupported non-default unit is therefore exported like the default
            // currency.
            return !accountingUnit.IsDefault && SolverCurrencyTag.IsSupported(accountingUnit);
        }

        private IDatevAccount ProcessAccount(AccountingCircleRow accountingRow)
        {
            // The account field always comes from the row's debit account and the contra field
            // from its credit account.
            IMainAccount accountBellaZo = accountingRow.DebitAccount;
            return GetAvailableExportAccountMappings().First(m => m.IsMappingTo(accountBellaZo)).AccountDatev;
        }

        private IDatevAccount ProcessAccountContra(AccountingCircleRow accountingRow)
        {
            IMainAccount accountBellaZo = accountingRow.CreditAccount;
            return GetAvailableExportAccountMappings().First(m => m.IsMappingTo(accountBellaZo)).AccountDatev;
        }

        /// <summary>
        /// A foreign amount is divided by the row's Factor and rounded by the unit; a zero Factor
        /// makes the decimal division throw DivideByZeroException. The sign is dropped and a point
        /// becomes a comma, so -250.5 in the default unit is written as 250,5. Because "G"
        /// formatting follows the current culture, a culture that already uses a comma is left
        /// unchanged.
        /// </summary>
        private static string ProcessAmountSales(decimal rawAmount, AccountingRow accountingRow)
        {
            decimal amount = rawAmount;
            if (IsForeignCurrency(accountingRow.AccountingUnit))
            {
                amount = accountingRow.AccountingUnit.Round(rawAmount / accountingRow.Factor);
            }
            return Math.Abs(amount).ToString("G").Replace('.', ',');
        }

        private string ProcessAmountSalesBase(decimal amount, AccountingCircleRow accountingRow)
        {
            if (IsForeignCurrency(accountingRow.AccountingUnit))
            {
                // The base amount is the unconverted amount and is written only for foreign
                // currency; it is empty otherwise.
                return Math.Abs(amount).ToString("G").Replace('.', ',');
            }
            return string.Empty;
        }

        private static string ProcessBookingText(AccountingCircleRow accountingRow, IDatevFieldSpecification specification)
        {
            // Surrounding whitespace and leading commas are removed from the circle text. An empty
            // result falls back to the sanitised document number, and either value is cut to
            // MaxLength.
            string text = accountingRow.AccountingCircle.Text.Trim().TrimStart(new char[] { ',' });
            if (text.Length > 0)
            {
                text = CustomizeText(text);
            }

            if (string.IsNullOrEmpty(text))
            {
                text = CustomizeText(accountingRow.AccountingCircle.DocumentNumber);
            }

            return text.LeftMax((int)specification.MaxLength);
        }

        private static string CustomizeText(string text)
        {
            // The order of the replacements matters. A semicolon becomes a space before double
            // spaces are collapsed, so "a ;b" becomes "a b". A single pass collapses three spaces
            // only to two, and line breaks are replaced after the collapse, so a space next to a
            // line break stays doubled.
            return text.Replace('"', '\'').Replace(';', ' ').Replace("  ", " ").Replace(Environment.NewLine, " ").Replace('\n', ' ');
        }

        private string ProcessCostCenterCostObject(AccountingCircleRow accountingRow, IDatevFieldSpecification specification, IExportInformationBookStack exportInformation)
        {
            // A cost center field looks for Cost1Account mappings and any other field handled here
            // looks for Cost2Account mappings. Exactly one matching internal account across both
            // sides yields that mapping's number. Several matches set
            // HasInternalBranchesNotUniqueTowardsDatev on the record and fall through. A split row
            // then retries with its source row, so the flag can stay set even when the source
            // supplies a value.
            DatevAccountType datevAccountType = specification.DatevField == DatevField.CostCenter ? DatevAccountType.Cost1Account : DatevAccountType.Cost2Account;

            AccountingRowAccount[] rowAccountsDebit = this.GetInternalAccountingRowAccountsWithMapping(accountingRow, AccountingSide.Debit, datevAccountType).ToArray();
            AccountingRowAccount[] rowAccountsCredit = this.GetInternalAccountingRowAccountsWithMapping(accountingRow, AccountingSide.Credit, datevAccountType).ToArray();

            if (rowAccountsDebit.Any() || rowAccountsCredit.Any())
            {
                if (AreInternalBranchesUniqueTowardsDatev(rowAccountsDebit, rowAccountsCredit))
                {
                    IAccount account = rowAccountsDebit.Any() ? rowAccountsDebit.Single().Account : rowAccountsCredit.Single().Account;
                    return GetAvailableExportAccountMappings().First(m => m.IsMappingTo(account)).AccountDatev.Number;
                }
                else
                {
                    exportInformation.HasInternalBranchesNotUniqueTowardsDatev = true;
                }
            }

            if (accountingRow.IsSplit)
            {
                return ProcessCostCenterCostObject(accountingRow.GetSource() as AccountingCircleRow, specification, exportInformation);
            }

            return string.Empty;
        }

        private static string ProcessDocumentField1(AccountingCircleRow accountingRow, IDatevFieldSpecification specification)
        {
            // The document number is first passed through DocumentField1Adapter.EnforceValidity
            // and then cut to MaxLength.
            return CustomizeDocumentField1(accountingRow.AccountingCircle.DocumentNumber).LeftMax((int)specification.MaxLength);
        }

        private string ProcessExchangeRate(AccountingCircleRow accountingRow)
        {
            if (IsForeignCurrency(accountingRow.AccountingUnit))
            {
                // The exchange rate is the row's Factor without its sign, with a comma as decimal
                // separator. It is written only for foreign currency.
                return Math.Abs(accountingRow.Factor).ToString("G").Replace('.', ',');
            }
            return string.Empty;
        }

        private static string ProcessFunctionAddOn13b(string accountingKey)
        {
            // CreateDataRow calls this only for Eu13b keys, so there the fixed value is always
            // returned.
            if (!AccountingKeyUtil.IsAnyEu13bAffair(accountingKey))
            {
                return string.Empty;
            }
            return "190";
        }

        private static string ProcessBellaZoIdentity(AccountingCircleRow accountingRow, IDatevFieldSpecification specification)
        {
            // The row's Journal value, turned into text, is cut to the field's MaxLength.
            return accountingRow.Journal.ToString().LeftMax((int)specification.MaxLength);
        }

        private string ProcessSepaMandate(AccountingCircleRow accountingRow, ExportParameter settings)
        {
            // Takes the number of the first internal account whose type equals the configured
            // mandates type, or an empty string when there is none.
            return accountingRow.GetInternalAccountingRowAccounts().FirstOrDefault(ra => ra.Account.Type == settings.PaymentSettings?.Mandates)?.Account?.Number ?? string.Empty;
        }

        private string ProcessTagCurrency(IAccountingUnit accountingUnit)
        {
            // An unsupported unit falls back to the default unit's tag, so this field is not left
            // empty for lack of a tag.
            if (SolverCurrencyTag.IsSupported(accountingUnit))
            {
                return SolverCurrencyTag.GetTag(accountingUnit);
            }
            return SolverCurrencyTag.GetTag(PluginDefaultAccountingUnitResolver.AccountingUnit);
        }

        private string ProcessTagCurrencyBase(IAccountingUnit accountingUnit)
        {
            // For a foreign unit the base currency field names the default unit; for any other
            // unit it stays empty.
            if (IsForeignCurrency(accountingUnit))
            {
                return SolverCurrencyTag.GetTag(PluginDefaultAccountingUnitResolver.AccountingUnit);
            }
            return string.Empty;
        }

        private static string ProcessTagDebitCredit(decimal amount)
        {
            // A negative amount gives "H", while zero and positive amounts give "S".
            return amount < 0.0m ? "H" : "S";
        }

        private static string ProcessTagIssue13b(AccountingCircleRow accountingRow)
        {
            // Returns a constant value, whatever row is passed in.
            return "7";
        }
    }

}
