/*
 * Translates one row of a DATEV booking-stack import into an IORowDatevBookStack: the main
 * accounts, amounts, dates, accounting keys, cost accounts, document fields,
 * additional-information slots and the SEPA mandate. TranslateCurrentRow reads the fields in a
 * fixed order and fills the model step by step. Account fields go through
 * ReadAccountNumberAssginAccountTryAddMapping and AssignAccountTryAddMapping, which resolve
 * numbers against the import account mappings and record flags, mappings and errors on the row's
 * import information. The cached payment setting and accounting keys come from
 * InitializeFormatTypeSpecific and are read during row translation. When a CareDataSupporter is
 * set, it replaces the open-item-number scan and supplies accounts when no additional-information
 * slot yields one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using MelnoFen.Kernel.Attributes;
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.Payment.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.ImportTranslatorBookStack
{
    public sealed class PluginImportTranslatorBookStack : PluginImportTranslator< IIORowDatevBookStack >, IPluginImportTranslatorBookStack
    {
        /// <summary>
        /// When set, supplies the explicit open-item number instead of the "OP Nummer" slot scan.
        /// It also supplies the care-recipient and period accounts for rows whose
        /// additional-information slots produced no account.
        /// </summary>
        public CareDataSupporter CareDataSupporter { get; set; }

        /// <summary>
        /// When true, the cost-center field is not read at all, so an invalid value there sets no
        /// InvalidAccountCostCenter flag either.
        /// </summary>
        public bool IgnoreInformationCostCenter { get; set; }

        public bool IgnoreInformationCostObject { get; set; }

        [Requirement]
        public IPluginModelDatevAccount PluginModelDatevAccount { get; set; }

        /// <summary>
        /// Enables the key rewrite in ProcessAccountingKey: a plain disable-automatic key becomes
        /// empty and the reversal variant becomes "20".
        /// </summary>
        public bool ReplaceAccountingKey40_80 { get; set; }

        /// <summary>
        /// Caches what row translation reads: LastOrDefault takes the last available PaymentSetting
        /// for this MandatoryClient, or null if there is none, which AreMandateAccountsConfigured
        /// then treats as not configured.
        /// </summary>
        protected override void InitializeFormatTypeSpecific()
        {
            _paymentSettings = PluginModelFacade.GetAvailable< PaymentSetting >().LastOrDefault(s => s.MandatoryClient == MandatoryClient);
            _accountingKeys = PluginModelFacade.GetAvailable< IAccountingKey >().ToArray();
        }

        protected override IIORowDatevBookStack TranslateCurrentRow()
        {
            // Checked before the try block, so a wrong format type surfaces as a plain
            // DatevIOException, not as a translation error with a row number.
            if (Format.DatevFormatSpecification.FormatType != FormatType.BookStack)
            {
                throw new DatevIOException();
            }

            IORowDatevBookStack returnImportDatenModel = new IORowDatevBookStack((uint)RowNumber);
            try
            {
                // Both main accounts are read first; on a blank or unparsable value they return
                // null and set the MissingOrInvalid flags on the row's import information.
                IDatevAccount account = ReadAccountNumberAssginAccountTryAddMapping(DatevField.Account, returnImportDatenModel);
                IDatevAccount accountContra = ReadAccountNumberAssginAccountTryAddMapping(DatevField.AccountContra, returnImportDatenModel);

                AccountingSide accountingSide = ReadAccountingSide();
                decimal amount = ReadAmount(DatevField.AmountSales);
                DateTime documentDate = ReadDocumentDate();

                // The raw key is kept for SetRequired and for the reversal decision; only
                // accountingKeyOut is rewritten further down.
                string accountingKey = ReadAccountingKey();
                string generalReversalAffair = GetFieldAsString(DatevField.TagGeneralReversal);

                // A file value of "1" is kept as it is. Otherwise the raw key decides: "20" or
                // "80" forces "1", and any other key is looked up in the cached accounting keys.
                // With an empty cache this falls back to whatever GetIsGeneralReversalAffair
                // returns for no keys.
                if (generalReversalAffair != "1")
                {
                    if (accountingKey == "20" || accountingKey == "80")
                    {
                        generalReversalAffair = "1";
                    }
                    else
                    {
                        generalReversalAffair = _accountingKeys.GetIsGeneralReversalAffair(accountingKey) ? "1" : "0";
                    }
                }

                string accountingKeyOut = ProcessAccountingKey(accountingKey);

                // Opening-balance handling needs all three conditions: either main account is an
                // opening-balance account, the booking text contains one of the ';'-separated
                // resource tags, and the document date is the first day of its year.
                if (((account != null) && account.IsOpeningBalanceAccount) || ((accountContra != null) && accountContra.IsOpeningBalanceAccount))
                {
                    string bookingText = GetFieldAsString(DatevField.BookingText);
                    if (Lib.Properties.Resources.TagsOpeningBalance.Split( ';' ).Any(t => bookingText.Contains(t)))
                    {
                        if (documentDate.Date == documentDate.FirstDayOfYear().Date)
                        {
                            returnImportDatenModel.IsOpeningBalance = true;
                            // Moves the date to the last day of the previous year. For example,
                            // January 1 becomes December 31 of the year before, so the opening
                            // balance is booked before the new year starts.
                            documentDate = documentDate.AddDays(-1);

                            // Only when a main account is automatic: an empty key becomes "40" and
                            // a general-reversal key becomes "80". Any other key passes through
                            // unchanged.
                            if (((account != null) && account.IsAutomatic) || ((accountContra != null) && accountContra.IsAutomatic))
                            {
                                if (String.IsNullOrEmpty(accountingKeyOut))
                                {
                                    accountingKeyOut = "40";
                                }
                                else if (AccountingKeyUtil.IsGeneralReversalAffair(accountingKeyOut))
                                {
                                    accountingKeyOut = "80";
                                }
                            }
                        }
                    }
                }

                // Later steps read state that this call sets, such as IsGeneralReversalAffair and
                // the main accounts used by the mandate lookup, so it must run before them.
                returnImportDatenModel.SetRequired(account, accountContra, amount, accountingSide, documentDate,
                                                   accountingKeyOut, accountingKey, generalReversalAffair);
                returnImportDatenModel.TagCurrency = GetFieldAsString(DatevField.TagCurrency);
                returnImportDatenModel.ExchangeRate = ReadExchangeRate();
                decimal amountBase = ReadAmount(DatevField.AmountSalesBase);
                // The base amount is negated for reversal rows. For example, 100.00 becomes
                // -100.00. The discount below gets the same sign treatment.
                if (returnImportDatenModel.IsGeneralReversalAffair)
                {
                    amountBase = amountBase * -1;
                }
                returnImportDatenModel.AmountBase = amountBase;
                returnImportDatenModel.TagCurrencyBase = GetFieldAsString(DatevField.TagCurrencyBase);

                if (!IgnoreInformationCostCenter)
                {
                    IDatevAccount costCenter = ReadAccountNumberAssginAccountTryAddMapping(DatevField.CostCenter, returnImportDatenModel);
                    // A cost center is added only if the model does not already hold one.
                    // HasCostCenter is checked after the read, so mapping side effects from the
                    // read still apply.
                    if ((costCenter != null) && (!returnImportDatenModel.HasCostCenter))
                    {
                        returnImportDatenModel.Add(costCenter);
                    }
                }

                if (!IgnoreInformationCostObject)
                {
                    IDatevAccount costObject = ReadAccountNumberAssginAccountTryAddMapping(DatevField.CostObject, returnImportDatenModel);
                    if ((costObject != null) && (!returnImportDatenModel.HasCostObject))
                    {
                        returnImportDatenModel.Add(costObject);
                    }
                }

                returnImportDatenModel.DocumentNumber = GetFieldAsString(DatevField.DocumentField1);
                returnImportDatenModel.DocumentNumber2 = GetFieldAsString(DatevField.DocumentField2);
                returnImportDatenModel.BookingText = GetFieldAsString(DatevField.BookingText);
                decimal discount = ReadAmount(DatevField.AmountDiscount);
                if (returnImportDatenModel.IsGeneralReversalAffair)
                {
                    discount = discount * -1;
                }
                returnImportDatenModel.Discount = discount;
                // Only the exact text "1" locks the open item. Blank or any other value gives
                // false.
                returnImportDatenModel.IsOpenItemLock = GetFieldAsString(DatevField.TagOpenItemLock) == "1";

                // The additional accounts are added before the open-item number is set, so a
                // CareDataSupporter call already sees them on the row.
                ReadAdditionalInternalAccountInformations(returnImportDatenModel).ToList().ForEach(returnImportDatenModel.Add);
                returnImportDatenModel.ExplicitOpenItemNumber = CareDataSupporter != null
                                                                    ? CareDataSupporter.GetExplicitOpenItemNumberIfCancellation(returnImportDatenModel)
                                                                    : ReadAdditionalOpenItemNumber();
                returnImportDatenModel.BellaZoIdentity = ReadAdditionalBellaZoIdentity();

                returnImportDatenModel.AccountingGuid = ReadAccountingGuid();
                returnImportDatenModel.MandateReferenceId = ReadMandateReferenceId();

                // Must follow the MandateReferenceId assignment above, because
                // ProcessMandateReferenceId returns early when the reference is empty.
                ProcessMandateReferenceId( returnImportDatenModel );

                returnImportDatenModel.ServiceDate = ReadServiceDate();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                throw new DatevIOTranslationException(
                        "Während der Übersetzung der Buchungszeilen ist ein Fehler aufgetreten" + Environment.NewLine +
                        "Importzeile: " + RowNumber, ex);
            }

            return returnImportDatenModel;
        }

        /// <summary>
        /// Both the setting and its Mandates value must be non-null. GetMandateAccount enforces
        /// this as a precondition.
        /// </summary>
        private bool AreMandateAccountsConfigured()
        {
            return _paymentSettings.IsNotNull() && _paymentSettings.Mandates.IsNotNull();
        }

        /// <summary>
        /// Resolves an account number to a DATEV account. Valid mappings for the derived account
        /// type win; without any, it falls back to PluginModelDatevAccount and then to a new
        /// DatevAccount that carries the identifier and its caption.
        /// </summary>
        private IDatevAccount AssignAccountTryAddMapping(IDatevAccountNumber accountNumber, DatevField datevField,
                                                         IIORowDatevBookStack importData, string identifier = null, bool triggerIfNotMapping = true)
        {
            DatevAccountType accountType = GetDatevAccountType(datevField, accountNumber);

            IDatevAccountMapping[] mappings = GetAvailableImportAccountMappings()
                    .Where(m => DatevAccountMapping.IsValidMapping(m, accountNumber, accountType, MandatoryClient))
                    .ToArray();

            if (mappings.None())
            {
                // A missing-mapping error is recorded only for additional-information slots with
                // an identifier and triggerIfNotMapping left true. The care-data lookups pass
                // false, so they add no error text.
                if ((datevField == DatevField.AdditionalInformationValue) && (identifier != null) && triggerIfNotMapping)
                {
                    importData.FullImportInformation.ErrorsAdditionalAccountInformations
                        .Add(String.Format(Lib.Properties.Resources.ErrorImportMissingMappingAdditionalAccountInformation,
                                           identifier, accountNumber));
                }

                IDatevAccount fallbackAccount = PluginModelDatevAccount.LookupAvailable(accountNumber, accountType, MandatoryClient);
                return fallbackAccount ?? (new DatevAccount(MandatoryClient, accountNumber, accountType, identifier, accountType.ToCaption(identifier)));
            }

            // For a single match this is that match; otherwise the last one in mapping order is
            // taken. Either way the chosen mapping is recorded and an ambiguity is flagged when
            // more than one matched.
            IDatevAccountMapping mapping = mappings.IsSingle()
                                             ? mappings.Single()
                                             : mappings.Last();
            importData.ImportInformation.Add(mapping);
            if (mappings.AreMultiple())
            {
                importData.ImportInformation.AddAccountAmbiguousMapping(mapping.AccountDatev);
            }

            return mapping.AccountDatev;
        }

        /// <summary>
        /// The mandate lookup needs configured mandate settings, both main accounts assigned, and a
        /// recorded mapping for each main account on this row.
        /// </summary>
        private bool CanTryProcessMandateReferenceId(IORowDatevBookStack importData)
        {
            return AreMandateAccountsConfigured() && importData.AreMainAccountsAssigned &&
                importData.ImportInformation.HasAccountMapping(importData.Account) &&
                importData.ImportInformation.HasAccountMapping(importData.AccountContra);
        }

        /// <summary>
        /// Decides, without a header row, whether a number maps to the requested type. It tries
        /// three rules in order: an exact-number mapping for this type and none for the other, then
        /// impersonal numbers starting with "4", then length-based mappings for this type and none
        /// for the other.
        /// </summary>
        private bool ExistsValidAccountMappingTo(DatevAccountType datevAccountType, IDatevAccountNumber accountNumber)
        {
            // Only ImpersonalAccount and PersonalAccount are allowed, since the opposite type is
            // derived from the requested one.
            Condition.ArgumentIs(datevAccountType,
                                 t => t == DatevAccountType.ImpersonalAccount ||
                                      t == DatevAccountType.PersonalAccount,
                                 "datevAccountType", "");

            DatevAccountType datevAccountTypeExclude = datevAccountType == DatevAccountType.ImpersonalAccount
                                                           ? DatevAccountType.PersonalAccount
                                                           : DatevAccountType.ImpersonalAccount;

            // Only mappings whose DATEV account is impersonal or personal take part in both the
            // exact and the length-based comparisons.
            IDatevAccountMapping[] mappings = GetAvailableImportAccountMappings()
                    .Where(m => (m.AccountDatev.AccountType == DatevAccountType.ImpersonalAccount) ||
                                (m.AccountDatev.AccountType == DatevAccountType.PersonalAccount))
                    .ToArray();

            if (mappings.Any(m => DatevAccountMapping.IsValidMapping(m, accountNumber, datevAccountType, MandatoryClient)) &&
                mappings.None(m => DatevAccountMapping.IsValidMapping(m, accountNumber, datevAccountTypeExclude, MandatoryClient)))
            {
                return true;
            }

            if ((datevAccountType == DatevAccountType.ImpersonalAccount) && accountNumber.ToString().StartsWith("4"))
            {
                return true;
            }

            return mappings.Any(m => DatevAccountMapping.IsValidMapping(m, accountNumber.Length, datevAccountType)) &&
                   mappings.None(m => DatevAccountMapping.IsValidMapping(m, accountNumber.Length, datevAccountTypeExclude));
        }

        /// <summary>
        /// Asks the CareDataSupporter for a recipient number, looks it up under the supporter's
        /// internal account type, and converts the found account's number to a raw number. It
        /// returns null if any step yields nothing.
        /// </summary>
        private IDatevAccount GetAccountCareRecipient(IIORowDatevBookStack importData)
        {
            string accountNumberCareRecipient = CareDataSupporter.TryGetAccountNumberCareRecipient(importData);
            if (!String.IsNullOrEmpty(accountNumberCareRecipient))
            {
                IAccount acc = MandatoryClient.GetAvailableAccountTypeByNumber(CareDataSupporter.AccountTypeNumberInternalCareRecipient)
                                              .GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumberCareRecipient));
                if ((acc != null) && TryGetRawAccountNumber(acc.Number, out var accountNumber))
                {
                    // Passing false keeps an unmapped recipient from adding an error entry, unlike
                    // the same identifier read from a file slot.
                    return AssignAccountTryAddMapping(new DatevAccountNumber(accountNumber), DatevField.AdditionalInformationValue,
                                                      importData, "Leistungsempfänger",
                                                      false);
                }
            }

            return null;
        }

        private IAccount GetAccountCareRecipientUseCareDataSupporter(string accountNumber)
        {
            return MandatoryClient.GetAvailableAccountTypeByNumber(CareDataSupporter.AccountTypeNumberInternalCareRecipient)
                                  .GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumber));
        }

        /// <summary>
        /// Same flow as GetAccountCareRecipient, but it uses the supporter's period number and
        /// internal period account type, with the identifier "Informationsperiode".
        /// </summary>
        private IDatevAccount GetAccountPeriod(IIORowDatevBookStack importData)
        {
            string accountNumber = CareDataSupporter.TryGetAccountNumberPeriod(importData);
            if (!String.IsNullOrEmpty(accountNumber))
            {
                IAccount acc = GetAccountPeriodUseCareDataSupporter(accountNumber);
                if ((acc != null) && TryGetRawAccountNumber(acc.Number, out int rawAccountNumber))
                {
                    return
                            AssignAccountTryAddMapping(new DatevAccountNumber(rawAccountNumber), DatevField.AdditionalInformationValue,
                                                       importData, "Informationsperiode",
                                                       false);
                }
            }

            return null;
        }

        private IAccount GetAccountPeriodUseCareDataSupporter(string accountNumber)
        {
            return
                    MandatoryClient.GetAvailableAccountTypeByNumber(CareDataSupporter.AccountTypeNumberInternalPeriod)
                                   .GetIfNotNull(t => t.GetAvailableAccountByNumber(accountNumber));
        }

        /// <summary>
        /// Maps the source field to an account type. Any field other than the main accounts, the
        /// cost fields and the additional-information value throws ArgumentException.
        /// </summary>
        private DatevAccountType GetDatevAccountType(DatevField datevField, IDatevAccountNumber accountNumber)
        {
            switch (datevField)
            {
                case DatevField.Account:
                case DatevField.AccountContra:
                    return GetDatevAccountTypeByAccountAccountContra(accountNumber);

                case DatevField.CostCenter:
                    return DatevAccountType.Cost1Account;
                case DatevField.CostObject:
                    return DatevAccountType.Cost2Account;
                case DatevField.AdditionalInformationValue:
                    return DatevAccountType.AdditionalInternalAccount;
            }

            throw new ArgumentException(Lib.Properties.Resources.ExceptionMessageInvalidDatevField, "datevField");
        }

        /// <summary>
        /// Impersonal is tested first, so a number matching both wins as impersonal. The final
        /// return applies only when neither test passes, which can happen only without a header
        /// row.
        /// </summary>
        private DatevAccountType GetDatevAccountTypeByAccountAccountContra(IDatevAccountNumber accountNumber)
        {
            if (IsImpersonalAccount(accountNumber))
            {
                return DatevAccountType.ImpersonalAccount;
            }
            if (IsPersonalAccount(accountNumber))
            {
                return DatevAccountType.PersonalAccount;
            }

            return DatevAccountType.ImpersonalAccount;
        }

        /// <summary>
        /// Collects candidate internal accounts from both BellaZo main accounts whose number equals
        /// the mandate reference. None or several set a flag and return null; exactly one is
        /// returned.
        /// </summary>
        private IInternalAccount GetMandateAccount(IORowDatevBookStack importData)
        {
            Condition.IsValidOperationIf(AreMandateAccountsConfigured(), "PaymentSettings.IsNotNull() || PaymentSettings.Mandates.IsNotNull()");

            IInternalAccount[] accounts = GetPossibleMandateAccounts(importData.GetBellaZoMainAccount())
                                          .Concat(GetPossibleMandateAccounts(importData.GetBellaZoMainAccountContra()))
                                          .ToList()
                                          .Where(a => a.Number == importData.MandateReferenceId)
                                          .Distinct().ToArray();

            if (accounts.None())
            {
                importData.FullImportInformation.MissingMandateAccount = true;
                return null;
            }

            if (accounts.AreMultiple())
            {
                importData.FullImportInformation.MandateAccountAmbiguous = true;
                return null;
            }

            return accounts.Single();
        }

        /// <summary>
        /// A main account without open items contributes no candidates. Otherwise only set members
        /// of the configured mandate type are offered.
        /// </summary>
        private IEnumerable<IInternalAccount> GetPossibleMandateAccounts(IMainAccount source)
        {
            if (!source.UseOpenItems)
            {
                return new IInternalAccount[0];
            }

            return source.GetSet().OfType< IInternalAccount >().Where(a => a.Type == _paymentSettings.Mandates);
        }

        /// <summary>
        /// An additional-information slot is usable only when the format maps both its "Art" and
        /// its "Inhalt" columns for that slot number.
        /// </summary>
        private bool HasAdditionalInformationPair(int number)
        {
            return Format.GetHasFieldMapping("Zusatzinformation - Art " + number) &&
                   Format.GetHasFieldMapping("Zusatzinformation - Inhalt " + number);
        }

        /// <summary>
        /// The comparison is case-insensitive on both sides via ToLower, so for example
        /// "leistungsempfänger" also counts as a known identifier.
        /// </summary>
        private bool HasKnonwAddiotionalAccoountIdentifier(int number)
        {
            var identifier = GetFieldAsString("Zusatzinformation - Art " + number).ToLower();
            return _AdditionalAccountIdentifiers.Any(i => i.ToLower() == identifier);
        }

        private bool HasKnownOpenItemNumberIdentifier(int number)
        {
            return GetFieldAsString("Zusatzinformation - Art " + number).ToLower() == _BOOK_STACK_KEY_ADDITIONAL_INFORMATION_OPEN_ITEM_NUMBER.ToLower();
        }

        private bool HasKnownBellaZoIdentityIdentifier(int number)
        {
            // Both sides are lowercased, so the "Art" text matches "BellaZo-Id" in any letter
            // case.
            return GetFieldAsString("Zusatzinformation - Art " + number).ToLower() == "BellaZo-Id".ToLower();
        }

        private bool HasValueAddiotionalAccoountIdentifier(int number)
        {
            // A content value that is empty or only whitespace counts as missing. The ToLower call
            // has no effect on that test.
            return !String.IsNullOrWhiteSpace(GetFieldAsString("Zusatzinformation - Inhalt " + number).ToLower());
        }

        /// <summary>
        /// With a header row the split is by number length. For example, with
        /// LengthImpersonalAccounts = 4, "1200" is impersonal and "10001" is personal. Without a
        /// header row the import mappings decide.
        /// </summary>
        private bool IsImpersonalAccount(IDatevAccountNumber accountNumber)
        {
            if (HasHeaderRow)
            {
                return accountNumber.Length <= HeaderRow.LengthImpersonalAccounts;
            }

            return ExistsValidAccountMappingTo(DatevAccountType.ImpersonalAccount, accountNumber);
        }

        private bool IsPersonalAccount(IDatevAccountNumber accountNumber)
        {
            // With a header row this is the exact complement of IsImpersonalAccount, so every
            // number falls on one side.
            if (HasHeaderRow)
            {
                return accountNumber.Length >= (HeaderRow.LengthImpersonalAccounts + 1);
            }

            return ExistsValidAccountMappingTo(DatevAccountType.PersonalAccount, accountNumber);
        }

        /// <summary>
        /// The key is first passed through RemoveZeroEmptyInformation. The 40/80 rewrite applies
        /// only when ReplaceAccountingKey40_80 is set and the key is one of the disable-automatic
        /// kinds.
        /// </summary>
        private string ProcessAccountingKey(string accountingKey)
        {
            accountingKey = AccountingKeyUtil.RemoveZeroEmptyInformation(accountingKey);

            if (ReplaceAccountingKey40_80 && AccountingKeyUtil.IsAnyDisableAutomaticAffair(accountingKey))
            {
                if (AccountingKeyUtil.IsDisableAutomaticAffair(accountingKey))
                {
                    accountingKey = String.Empty;
                }
                else if (AccountingKeyUtil.IsGeneralReversalDisableAutomaticAffair(accountingKey))
                {
                    accountingKey = "20";
                }
            }

            return accountingKey;
        }

        /// <summary>
        /// The result can be null when the mandate account is missing or ambiguous;
        /// GetMandateAccount has already flagged that on the import information.
        /// </summary>
        private void ProcessMandateReferenceId(IORowDatevBookStack importData)
        {
            if (string.IsNullOrEmpty(importData.MandateReferenceId) || ! CanTryProcessMandateReferenceId(importData))
            {
                return;
            }

            importData.SetMandateAccount(GetMandateAccount(importData));
        }

        /// <summary>
        /// The fallback source of additional accounts, used only when no file slot produced one.
        /// For each found care account it adds a mapping to the row when the full import
        /// information has none for it yet.
        /// </summary>
        private IEnumerable<IDatevAccount> ProcessUseCareDataSupporter(IIORowDatevBookStack importData)
        {
            var ret = new List<IDatevAccount>();
            // Guards direct calls. ReadAdditionalInternalAccountInformations already checks for
            // null before calling this.
            if (CareDataSupporter == null)
            {
                throw new InvalidOperationException("CareDataSupporter is null");
            }

            if (CareDataSupporter.IsPossibleCareAffair(importData))
            {
                IDatevAccount accountCareRecipient = GetAccountCareRecipient(importData);
                if (accountCareRecipient != null)
                {
                    if (!importData.FullImportInformation.HasAccountMapping(accountCareRecipient))
                    {
                        IAccount account = GetAccountCareRecipientUseCareDataSupporter(accountCareRecipient.Number);
                        // The mapping is added only when the BellaZo account can be found again by
                        // the DATEV number; otherwise the DATEV account is still returned without
                        // a mapping.
                        if (account != null)
                        {
                            importData.ImportInformation.Add(new DatevAccountMapping(account, accountCareRecipient,
                                                                                     MappingDirection.ToBellaZo));
                        }
                    }

                    ret.Add(accountCareRecipient);
                }

                IDatevAccount accountPeriod = GetAccountPeriod(importData);
                if (accountPeriod != null)
                {
                    if (!importData.FullImportInformation.HasAccountMapping(accountPeriod))
                    {
                        IAccount account = GetAccountPeriodUseCareDataSupporter(accountPeriod.Number);
                        if ((account != null))
                        {
                            importData.ImportInformation.Add(new DatevAccountMapping(account, accountPeriod,
                                                                                     MappingDirection.ToBellaZo));
                        }
                    }

                    ret.Add(accountPeriod);
                }
            }

            return ret;
        }

        private Guid ReadAccountingGuid()
        {
            // The parse result is ignored, so an empty or unparsable value silently gives the
            // default Guid.
            Guid.TryParse(GetFieldAsString(DatevField.AccountingGuid), out Guid ret);
            return ret;
        }

        private string ReadAccountingKey()
        {
            return GetFieldAsString(DatevField.AccountingKey);
        }

        private AccountingSide ReadAccountingSide()
        {
            // Only the exact text "H" means credit. Anything else, including empty, is treated as
            // debit.
            return GetFieldAsString(DatevField.TagDebitCredit) == "H" ? AccountingSide.Credit : AccountingSide.Debit;
        }

        /// <summary>
        /// Reads a field and turns it into an account. A blank value flags only the main accounts,
        /// while a blank cost field is ignored silently; an unparsable value flags the main
        /// accounts and the cost fields. Both cases return null.
        /// </summary>
        private IDatevAccount ReadAccountNumberAssginAccountTryAddMapping(DatevField datevField, IORowDatevBookStack importData)
        {
            string value = GetFieldAsString(datevField);

            if (String.IsNullOrWhiteSpace(value))
            {
                if (datevField == DatevField.Account)
                {
                    importData.FullImportInformation.MissingOrInvalidAccount = true;
                }
                else if (datevField == DatevField.AccountContra)
                {
                    importData.FullImportInformation.MissingOrInvalidAccountContra = true;
                }

                return null;
            }

            if (!TryGetRawAccountNumber(value, out int accountNumber))
            {
                if (datevField == DatevField.Account)
                {
                    importData.FullImportInformation.MissingOrInvalidAccount = true;
                }
                else if (datevField == DatevField.AccountContra)
                {
                    importData.FullImportInformation.MissingOrInvalidAccountContra = true;
                }
                else if (datevField == DatevField.CostCenter)
                {
                    importData.FullImportInformation.InvalidAccountCostCenter = true;
                }
                else if (datevField == DatevField.CostObject)
                {
                    importData.FullImportInformation.InvalidAccountCostObject = true;
                }

                return null;
            }

            // Passes no identifier, so the missing-mapping error text in
            // AssignAccountTryAddMapping is never added for these fields.
            return AssignAccountTryAddMapping(new DatevAccountNumber(accountNumber), datevField, importData);
        }

        /// <summary>
        /// Reads one additional-information slot as an account. Slots without both columns or with
        /// an unknown identifier return null silently; a missing or unparsable value adds an error
        /// text and returns null.
        /// </summary>
        private IDatevAccount ReadAdditionalInternalAccountInformation(int number, IORowDatevBookStack importData)
        {
            if (!HasAdditionalInformationPair(number))
            {
                return null;
            }
            // Slots whose "Art" value is not a known identifier are skipped silently, since they
            // may hold open-item numbers or BellaZo ids.
            if (!HasKnonwAddiotionalAccoountIdentifier(number))
            {
                return null;
            }

            // The identifier keeps its original casing here and is used in the error texts and as
            // the account identifier.
            string identifier = GetFieldAsString("Zusatzinformation - Art " + number);
            if (!HasValueAddiotionalAccoountIdentifier(number))
            {
                importData.FullImportInformation.ErrorsAdditionalAccountInformations
                    .Add(String.Format(Lib.Properties.Resources.ErrorImportMissingValueAdditionalAccountInformation,
                                       identifier));
                return null;
            }

            var valueNumber = GetFieldAsString("Zusatzinformation - Inhalt " + number);
            if (!TryGetRawAccountNumber(valueNumber, out var accountNumber))
            {
                importData.FullImportInformation.ErrorsAdditionalAccountInformations
                    .Add(String.Format(Lib.Properties.Resources.ErrorImportInvalidValueAdditionalAccountInformation,
                                       valueNumber, identifier));
                return null;
            }

            IDatevAccount account = AssignAccountTryAddMapping(new DatevAccountNumber(accountNumber), DatevField.AdditionalInformationValue, importData, identifier);
            // Unlike the identifier filter, this comparison is case-sensitive, so the repair step
            // runs only when the "Art" text matches exactly.
            if (identifier == "Leistungsempfänger" && !importData.FullImportInformation.HasAccountMapping(account))
            {
                TryToSolveMissingAccountAdditionalServiceRecipient(account, importData);
            }

            return account;
        }

        private IEnumerable<IDatevAccount> ReadAdditionalInternalAccountInformations(IORowDatevBookStack importData)
        {
            var ret = new List<IDatevAccount>();
            // Slots are numbered 1 to 20 inclusive. A slot that is not mapped in the format is
            // skipped.
            for (int i = 1; i <= 20; i++)
            {
                IDatevAccount account = ReadAdditionalInternalAccountInformation(i, importData);
                if(account != null)
                {
                    ret.Add(account);
                }
            }

            // The CareDataSupporter accounts are used only as a whole fallback, never mixed with
            // accounts read from slots.
            if(ret.None() && CareDataSupporter != null)
            {
                ret.AddRange(ProcessUseCareDataSupporter(importData));
            }

            return ret;
        }

        private string ReadAdditionalOpenItemNumber()
        {
            var ret = String.Empty;
            // Returns the content of the first slot whose "Art" is "OP Nummer" and whose content
            // is non-empty. If no slot has one, the result is empty.
            for (int i = 1; i <= 20; i++)
            {
                ret = ReadAdditionalOpenItemNumber(i);
                if (!String.IsNullOrEmpty(ret))
                {
                    break;
                }
            }

            return ret;
        }

        private string ReadAdditionalOpenItemNumber(int number)
        {
            if (!HasAdditionalInformationPair(number))
            {
                return String.Empty;
            }
            if (!HasKnownOpenItemNumberIdentifier(number))
            {
                return String.Empty;
            }

            return GetFieldAsString("Zusatzinformation - Inhalt " + number);
        }

        private int ReadAdditionalBellaZoIdentity()
        {
            int ret = 0;
            for (int i = 1; i <= 20; i++)
            {
                string identityText = ReadAdditionalBellaZoIdentity(i);
                // Int32.TryParse resets ret to 0 on failure, so a non-numeric slot leaves no value
                // behind. The first slot that parses wins, and 0 means none was found.
                if (!String.IsNullOrEmpty(identityText) && Int32.TryParse(identityText, out ret))
                {
                    break;
                }
            }

            return ret;
        }

        private string ReadAdditionalBellaZoIdentity(int number)
        {
            if (!HasAdditionalInformationPair(number))
            {
                return String.Empty;
            }
            if (!HasKnownBellaZoIdentityIdentifier(number))
            {
                return String.Empty;
            }

            return GetFieldAsString("Zusatzinformation - Inhalt " + number);
        }

        private decimal ReadAmount(DatevField datevField)
        {
            string value = GetFieldAsString(datevField);
            if (String.IsNullOrWhiteSpace(value))
            {
                return Decimal.Zero;
            }
            // Decimal.TryParse without a provider uses the current culture, so decimal separators
            // are read that way. Blank or unparsable amounts become zero rather than failing the
            // row.
            if (!Decimal.TryParse(value, out decimal dec))
            {
                return Decimal.Zero;
            }
            return dec;
        }

        private DateTime ReadServiceDate()
        {
            string value = GetFieldAsString(DatevField.ServiceDate);
            // Only the eight-character form DDMMYYYY is accepted. Any other length gives
            // DateTime.MinValue.
            if (String.IsNullOrWhiteSpace(value) || value.Length != 8)
            {
                return DateTime.MinValue;
            }

            return ToDate(month: value.Substring(2, 2), year: value.Substring(4), day: value.Substring(0, 2));
        }

        /// <summary>
        /// Accepts DMM, DDMM or DDMMYYYY. For example, "512" is padded to "0512", giving day 05 and
        /// month 12. Lengths other than 8 take the year from the header row's fiscal-year begin, or
        /// from BaseSettings when there is no header row.
        /// </summary>
        private DateTime ReadDocumentDate()
        {
            var fieldValue = GetFieldAsString(DatevField.DocumentDate);
            if (String.IsNullOrWhiteSpace(fieldValue))
            {
                return DateTime.MinValue;
            }

            // Values shorter than three characters cannot hold a day and month. For lengths 5 to
            // 7, the characters after the first four are ignored.
            if (fieldValue.Length < 3)
            {
                return DateTime.MinValue;
            }

            if (fieldValue.Length == 3)
            {
                fieldValue = "0" + fieldValue;
            }

            string day = fieldValue.Substring(0, 2);
            string month = fieldValue.Substring(2, 2);
            string year;
            if (fieldValue.Length == 8)
            {
                year = fieldValue.Substring(4, 4);
            }
            else
            {
                year = HeaderRow.IsNotNull() ? HeaderRow.FiscalYearBegin.Year.ToString() : BaseSettings.FiscalYearBegin.Year.ToString();
            }

            return ToDate(year, month, day);
        }

        private static DateTime ToDate(string year, string month, string day)
        {
            var culture = CultureInfo.InvariantCulture;
            // Builds year, month and day with the invariant date separator, so parsing does not
            // depend on the current culture. An impossible date such as day 31 in month 02 yields
            // DateTime.MinValue.
            var dateText = year + culture.DateTimeFormat.DateSeparator + month + culture.DateTimeFormat.DateSeparator + day;
            if (!DateTime.TryParse(dateText, culture, DateTimeStyles.AssumeLocal, out DateTime documentDate))
            {
                return DateTime.MinValue;
            }

            return documentDate;
        }

        private decimal ReadExchangeRate()
        {
            // Parsed like an amount, so a missing or invalid rate becomes zero.
            return ReadAmount(DatevField.ExchangeRate);
        }

        private string ReadMandateReferenceId()
        {
            return GetFieldAsString(DatevField.SepaMandateReference);
        }

        /// <summary>
        /// Tries to map an unmapped "Leistungsempfänger" account through the personal-account
        /// mappings. If a personal mapping has the same DATEV number, it finds all personal
        /// mappings to the same BellaZo account.
        /// </summary>
        private void TryToSolveMissingAccountAdditionalServiceRecipient(IDatevAccount missingAccount,
                                                                                IORowDatevBookStack importData)
        {
            IDatevAccountMapping newMappingToPersonalAccount = GetAvailableImportAccountMappings().FirstOrDefault(
                    m => m.AccountDatev.Number == missingAccount.Number && m.AccountDatev.AccountType == DatevAccountType.PersonalAccount);
            if (newMappingToPersonalAccount != null)
            {
                List<IDatevAccountMapping> mappingsTaken = GetAvailableImportAccountMappings()
                        .Where(
                               m => m.AccountBellaZo == newMappingToPersonalAccount.AccountBellaZo &&
                                    m.AccountDatev.AccountType == DatevAccountType.PersonalAccount).OrderById()
                        .ToList();
                // With several such mappings ordered by Id, reversing and skipping one selects the
                // one with the second-highest Id. Its DATEV number is then searched among
                // service-recipient additional accounts.
                if (mappingsTaken.AreMultiple())
                {
                    mappingsTaken.Reverse();
                    IDatevAccountMapping other = mappingsTaken.Skip(1).First();
                    IDatevAccount accountToDecide = other.AccountDatev;
                    List<IDatevAccountMapping> mappingForDecision = GetAvailableImportAccountMappings()
                            .Where(
                                   m =>
                                   m.AccountDatev.Number == accountToDecide.Number &&
                                   m.AccountDatev.IsAdditionalAccountServiceRecipient).ToList();

                    // Only a unique decision mapping is used. Its BellaZo account is mapped to the
                    // missing account, added to the row and saved together with the account and
                    // its last entry.
                    if (mappingForDecision.IsSingle())
                    {
                        IDatevAccountMapping mappingToTake = mappingForDecision.Single();

                        IDatevAccountMapping newMapping = CreateAndAddAccountMapping(mappingToTake.AccountBellaZo, missingAccount,
                                                                                     MappingDirection.ToBellaZo);

                        importData.ImportInformation.Add(newMapping);

                        PluginModelFacade.Save(missingAccount);
                        PluginModelFacade.Save(missingAccount.GetLast());
                        PluginModelFacade.Save(newMapping);

                        // Removes the newest error entry, which is the missing-mapping message
                        // that AssignAccountTryAddMapping appended for this slot when it found no
                        // mapping.
                        string errorDeleted = importData.FullImportInformation.ErrorsAdditionalAccountInformations.Last();
                        importData.FullImportInformation.ErrorsAdditionalAccountInformations.Remove(errorDeleted);
                    }
                }
            }
        }

        #region Fields

        #region static

        /// <summary>
        /// Slots whose "Art" equals this text in any letter case hold the open-item number read by
        /// ReadAdditionalOpenItemNumber.
        /// </summary>
        private const string _BOOK_STACK_KEY_ADDITIONAL_INFORMATION_OPEN_ITEM_NUMBER = "OP Nummer";

        /// <summary>
        /// The only "Art" values read as additional internal accounts. They are also the
        /// identifiers the care-data lookups pass to AssignAccountTryAddMapping.
        /// </summary>
        private static readonly string[] _AdditionalAccountIdentifiers =
        {
            "Informationsperiode", "Leistungsempfänger"
        };

        #endregion

        /// <summary>
        /// Null when no payment setting exists for the mandatory client;
        /// AreMandateAccountsConfigured checks this before the mandate lookup runs.
        /// </summary>
        private PaymentSetting _paymentSettings;

        /// <summary>
        /// Starts as an empty array rather than null, and InitializeFormatTypeSpecific replaces it
        /// with the available accounting keys.
        /// </summary>
        private IAccountingKey[] _accountingKeys = new IAccountingKey[0];

        #endregion
    }
}
