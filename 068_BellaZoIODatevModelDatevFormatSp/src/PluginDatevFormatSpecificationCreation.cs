/*
 * Builds the column layout of four record formats on first request and keeps each one in a
 * dictionary, so later requests get the same instance back. A caller asks for one layout by
 * FormatType, or for every supported layout. A miss runs the matching Create method, which fills a
 * DatevFormatSpecification column by column and then stores it under its own key. Every column
 * goes through CreateFieldSpecification, which pairs a DatevField and type code with one data
 * entry: the German heading, a 1-based position, the maximum length, a required flag, a caption,
 * an export flag and any extra names. Repeating column groups (bank contacts, document and
 * additional information pairs, payment terms, fees, flat rates) come from small helpers whose
 * position arithmetic has to line up with the hard-coded numbers on either side of them.
 */
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.Classes;
using System.Collections.Generic;
using System.Linq;
using BellaZo.IO.Datev.Lib;
using DatevFS = BellaZo.IO.Datev.Lib.DatevField;
using DataFT = BellaZo.IO.Datev.Lib.DatevTypeCode;
using static BellaZo.IO.Datev.Lib.Properties.Resources;

namespace BellaZo.IO.Datev.ModelDatevFormatSpecification
{
    /// <summary>
    /// The only state is the cache below; all layouts are written out in code. Changing a format
    /// therefore means editing its Create method and keeping each position unique within that
    /// format, including the positions that the helpers compute.
    /// </summary>
    public sealed class PluginDatevFormatSpecificationCreation : Plugin, IPluginDatevFormatSpecificationCreation
    {
        /// <summary>
        /// Cache of finished layouts keyed by format type. Entries are only ever added.
        /// GetFormatSpecification runs a Create method only when the key is missing, and each
        /// Create method writes its result under the same key that its switch case checks.
        /// </summary>
        private readonly Dictionary<FormatType, IDatevFormatSpecification> _specifications = new Dictionary<FormatType, IDatevFormatSpecification>();

        /// <summary>
        /// All four formats pass CHAR_COMMA and then CHAR_DOT in the same constructor slots, so
        /// they share one separator setup.
        /// </summary>
        public const char CHAR_COMMA = ',';

        public const char CHAR_DOT = '.';

        /// <summary>
        /// Numeric ids handed to each format's constructor: impersonal accounts 1, personal
        /// accounts 2, book stack 3, opening balances 4. The ids do not depend on the order in
        /// which the formats are built.
        /// </summary>
        public const byte ID_FORMAT_SPECIFICATION_BOOK_STACK = 3;

        public const byte ID_FORMAT_SPECIFICATION_DEBITOR_CREDITOR_ACCOUNTS = 2;

        public const byte ID_FORMAT_SPECIFICATION_IMPERSONAL_ACCOUNTS = 1;

        public const byte ID_FORMAT_SPECIFICATION_OPENING_BALANCES = 4;

        /// <summary>
        /// Builds the requested layout lazily. On a miss, the switch runs the matching Create
        /// method, which stores its result in _specifications, so the lookup at the end finds it.
        /// On a hit, the cached instance comes back unchanged. Example: the first call with
        /// BookStack builds 120 columns, and a second call returns that same object without
        /// rebuilding.
        /// </summary>
        public IDatevFormatSpecification GetFormatSpecification(FormatType formatType)
        {
            if (!_specifications.ContainsKey(formatType))
            {
                switch (formatType)
                {
                    case FormatType.ImpersonalAccounts: CreateFormatSpecificationImpersonalAccounts(); break;
                    case FormatType.PersonalAccounts: CreateFormatSpecificationPersonalAccounts(); break;
                    case FormatType.BookStack: CreateFormatSpecificationBookStack(); break;
                    case FormatType.Balances: CreateFormatSpecificationOpeningBalances(); break;
                    // Only the four values handled above have layouts; any other FormatType throws
                    // here, before anything is cached.
                    default: throw new System.NotImplementedException();
                }
            }
            // Every case of the switch writes this key, and the default case throws first, so the
            // indexer always finds an entry on this path.
            return _specifications[formatType];
        }

        /// <summary>
        /// Forces every supported format to exist and then returns the dictionary's value
        /// collection. That collection is a live view of the cache, not a copy, and its order
        /// follows the dictionary rather than the ids.
        /// </summary>
        public IEnumerable<IDatevFormatSpecification> GetFormatSpecifications()
        {
            EnsureFormatSpecificationsAreCreated();
            return _specifications.Values;
        }

        public IEnumerable<IDatevFormatSpecification> GetImportableFormatSpecifications()
        {
            // Building happens at once, because GetFormatSpecifications runs before Where. The
            // CanUseForImport filter is deferred: it is read each time the caller enumerates the
            // result.
            return GetFormatSpecifications().Where(fs => fs.CanUseForImport);
        }

        /// <summary>
        /// Adds the type/value pair for additional-information slot number, counted from 1. Slot n
        /// takes position 48 + 2(n - 1) and the one after it, so slot 1 gives 48 and 49 and slot 20
        /// gives 86 and 87, just before "Stück" at 88. The value column also accepts its heading
        /// without the space after the hyphen.
        /// </summary>
        private static void AddAdditionalInformationKindAndValueSpecification(IDatevFormatSpecification specification, int number)
        {
            // Positions are bytes. The largest slot used, 20, gives 86, but a slot above 104 would
            // wrap when cast.
            byte position = (byte)(((2 * (number - 1)) + 48));
            // The post-increment gives the type column the base position and leaves position one
            // higher for the value column.
            specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationType, DataFT.String, string.Concat("Zusatzinformation - Art ", number), position++, 20, false));
            specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationValue, DataFT.String, ("Zusatzinformation - Inhalt " + number), position, 210, false, null, true, new[] { "Zusatzinformation- Inhalt " + number }));
        }

        /// <summary>
        /// Adds one bank contact as 11 consecutive columns, from offset to offset + 10: bank code,
        /// bank name, account number, country code, IBAN, a filler, SWIFT code, a different account
        /// owner, the main-bank flag, valid-from and valid-to. Example: offset 41 gives 41 to 51,
        /// with the filler at 46. number only feeds the headings and captions, so the caller
        /// chooses the numbering separately from the positions.
        /// </summary>
        private static void AddBankContactSpecifications(IDatevFormatSpecification specification, byte number, byte offset)
        {
            specification.Add(CreateFieldSpecification(DatevFS.BankCodeNumber, DataFT.String, ("Bankleitzahl " + number), offset++, 8, false, string.Format(CaptionBankContact, number, CaptionBankCodeNumber), true));
            specification.Add(CreateFieldSpecification(DatevFS.BankName, DataFT.String, ("Bankbezeichnung " + number), offset++, 30, false, string.Format(CaptionBankContact, number, CaptionBankName), true));
            specification.Add(CreateFieldSpecification(DatevFS.BankAccountNumber, DataFT.String, ("Bank-Kontonummer " + number), offset++, 10, false, string.Format(CaptionBankContact, number, CaptionBankAccountNumber), true));
            specification.Add(CreateFieldSpecification(DatevFS.TagBankEuCountry, DataFT.String, ("Länderkennzeichen " + number), offset++, 2, false, string.Format(CaptionBankContact, number, CaptionTagEuCountry), true));
            specification.Add(CreateFieldSpecification(DatevFS.Iban, DataFT.String, ("IBAN-Nr. " + number), offset++, 34, false, string.Format(CaptionBankContact, number, CaptionIban), true));
            // The filler always gets the heading "Leerfeld" with no number, so every bank contact
            // adds a column with that same name at a different position. It is the only column in
            // the group that is excluded from the export.
            specification.Add(CreateFieldSpecification(DatevFS.CargoFieldText, DataFT.String, ("Leerfeld"), offset++, 1, false, CaptionCargoField, false));
            specification.Add(CreateFieldSpecification(DatevFS.SwiftCode, DataFT.String, ("SWIFT-Code " + number), offset++, 11, false, string.Format(CaptionBankContact, number, CaptionSwiftCode), true));
            specification.Add(CreateFieldSpecification(DatevFS.BankAccountDifferentOwner, DataFT.String, ("Abw. Kontoinhaber " + number), offset++, 70, false, string.Format(CaptionBankContact, number, CaptionDifferentBankAccountOwner), true));
            specification.Add(CreateFieldSpecification(DatevFS.TagMainBankContact, DataFT.String, ("Kennz. Hauptbankverb. " + number), offset++, 1, false, string.Format(CaptionBankContact, number, CaptionTagMainBankContact), true, new[] { "Kennz. Haupt-Bankverb. " + number }));
            specification.Add(CreateFieldSpecification(DatevFS.BankContactValidFrom, DataFT.Date, ("Bankverb. " + number + " Gültig von"), offset++, 8, false, string.Format(CaptionBankContact, number, CaptionValidFrom), true));
            // The last column takes offset without incrementing it, so the group ends at offset +
            // 10; the caller works out where the next group starts.
            specification.Add(CreateFieldSpecification(DatevFS.BankContactValidTo, DataFT.Date, ("Bankverb. " + number + " Gültig bis"), offset, 8, false, string.Format(CaptionBankContact, number, CaptionValidTo), true));
        }

        /// <summary>
        /// Adds delay flat rate number as an Amount of at most 6 characters at the given position.
        /// The personal accounts layout places rates 1 to 3 at 241 to 243, right after the
        /// flat-rate flag at 240.
        /// </summary>
        private static void AddDelayFlatRate(IDatevFormatSpecification specification, byte position, byte number)
        {
            // Every delay flat rate uses the same DatevFS.DelayFlatRate value. Name and
            // position are what tell the three apart.
            specification.Add(CreateFieldSpecification(DatevFS.DelayFlatRate, DataFT.Amount, ("Verzugspauschale" + " " + number), position, 6, false));
        }

        /// <summary>
        /// Adds the type/value pair for document-information slot number. Slot n takes 21 + 2(n -
        /// 1) and the next position, so slot 1 gives 21 and 22 and slot 8 gives 35 and 36. This
        /// fills the span between "Beleglink" at 20 and "KOST1" at 37. Both columns keep the
        /// default export flag.
        /// </summary>
        private static void AddDocumentInformationTypeAndValueSpecification(IDatevFormatSpecification specification, int number)
        {
            byte position = (byte)((2 * (number - 1)) + 21);
            specification.Add(CreateFieldSpecification(DatevFS.DocumentInformationType, DataFT.String, "Beleginfo - Art " + number, position++, 20, false));
            specification.Add(CreateFieldSpecification(DatevFS.DocumentInformationValue, DataFT.String, "Beleginfo - Inhalt " + number, position, 210, false));
        }

        /// <summary>
        /// Each fee is an Amount of at most 5 characters. The caller puts fees 1 to 3 at 237 to
        /// 239, after the charging flag at 236.
        /// </summary>
        private static void AddReminderFee(IDatevFormatSpecification specification, byte position, byte number)
        {
            // Every reminder fee uses the same DatevFS.ReminderFee value, and all three are
            // excluded from the export.
            specification.Add(CreateFieldSpecification(DatevFS.ReminderFee, DataFT.Amount, "Mahngebühr" + " " + number, position, 5, false, null, false));
        }

        /// <summary>
        /// Unlike the other repeated personal-account columns, these mandate references are
        /// exported. The caller puts reference i at 221 + i, which is 222 to 231, between
        /// "Insolvent" at 221 and the linked account at 232. The book stack declares its own single
        /// mandate column and does not use this helper.
        /// </summary>
        private static void AddSepaMandateReference(IDatevFormatSpecification specification, byte position, byte number)
        {
            specification.Add(CreateFieldSpecification(DatevFS.SepaMandateReference, DataFT.String, "SEPA-Mandatsreferenz" + " " + number, position, 35, false, null, true));
        }

        /// <summary>
        /// Adds the invoice-address copy of different delivery label number. Unlike the other
        /// helpers, it takes the number first and the specification last. The caption is the
        /// numbered delivery-label caption followed by the invoice-address caption. Callers pass 1
        /// and 2 at 161 and 162, which repeat the DatevField and length of columns 24 and 25.
        /// </summary>
        private static void AddSpecifikationDifferentDeliveryLabelInvoiceAddress(int number, byte position, IDatevFormatSpecification specification)
        {
            // isUsedByBellaZoExport is named and the trailing null fills additionalNames by
            // position. C# accepts this mix only because the named argument sits in its own
            // position.
            specification.Add(CreateFieldSpecification(DatevFS.DifferentDeliveryLabel, DataFT.String, ("Abw. Zustellbezeichnung " + number + " Rechnungsadresse"), position,
                36, false, (string.Format(CaptionDifferentDeliveryLabel, number) + " " + CaptionInvoiceAddress), isUsedByBellaZoExport: false, null));
        }

        /// <summary>
        /// Adds the days and discount-percent columns for creditor payment term number at offset
        /// and offset + 1, both excluded from the export. Callers pass 112, 114, 117 and 119, which
        /// fill 112 to 115 and 117 to 120. Term 3 gets no call because position 116 holds the
        /// single gross-term column. offset is an int cast to byte.
        /// </summary>
        private static void AddTermOfPaymentsCreditorSpecifications(IDatevFormatSpecification specification, int number, int offset)
        {
            specification.Add(CreateFieldSpecification(DatevFS.TermOfPaymentCreditor, DataFT.Numeral, string.Format("Kreditoren-Ziel {0} (Tage)", number), (byte)offset, 2, false, string.Format(CaptionCreditorPaymentTerm, number), false));
            specification.Add(CreateFieldSpecification(DatevFS.DiscountPercentageCreditor, DataFT.Numeral, string.Format("Kreditoren-Skonto {0} (%)", number), (byte)(offset + 1), 5, false, string.Format(CaptionCreditorDiscountPercentage, number), false));
        }

        /// <summary>
        /// Every column in this class is built here. The method creates a DatevFieldSpecification
        /// for the field and type code, then adds exactly one DatevFieldSpecificationData that
        /// refers back to it and carries the remaining arguments. By default a column has no
        /// caption, is exported and has no extra names, so callers that stop after required are
        /// exported.
        /// </summary>
        private static IDatevFieldSpecification CreateFieldSpecification(
            DatevField datevField,
            DatevTypeCode typeCode,
            string name,
            byte position,
            ushort maxLength,
            bool required,
            string caption = null,
            bool isUsedByBellaZoExport = true,
            string[] additionalNames = null)
        {
            var fieldSpecification = new DatevFieldSpecification(datevField, typeCode);
            // The data entry receives its owning field specification, so the owner has to exist
            // first; each owner gets only this one entry here.
            fieldSpecification.Add(new DatevFieldSpecificationData(fieldSpecification, name, position, maxLength, required, caption, isUsedByBellaZoExport, additionalNames));
            return fieldSpecification;
        }

        /// <summary>
        /// Columns 1 to 11, shared by the book stack and the opening balances: amount, debit/credit
        /// flag, currency, exchange rate, base amount, base currency, account, contra account,
        /// posting key, document date and document field 1. Amount, flag, both accounts and the
        /// document date are the required ones. Any change here alters both formats at once.
        /// </summary>
        private void CreateFormatBookStackCommonFieldSpecifications(DatevFormatSpecification specification)
        {
            // The extra names are other headings that the same column may carry, here the short
            // form and the form with the spelled-out flag.
            specification.Add(CreateFieldSpecification(DatevFS.AmountSales, DataFT.Amount, "Umsatz (ohne Soll/Haben-Kz)", 1, 13, true, CaptionSales,
                                                    true, new[] { "Umsatz", "Umsatz (ohne Soll/Haben-Kennzeichen)" }));
            specification.Add(CreateFieldSpecification(DatevFS.TagDebitCredit, DataFT.String, "Soll/Haben-Kennzeichen", 2, 1, true, CaptionTagDebitCredit, true, new[] { "S/H", "Soll/Haben" }));
            specification.Add(CreateFieldSpecification(DatevFS.TagCurrency, DataFT.String, "WKZ Umsatz", 3, 3, false, CaptionTagCurrency));
            specification.Add(CreateFieldSpecification(DatevFS.ExchangeRate, DataFT.Numeral, "Kurs", 4, 11, false, CaptionExchangeRate));
            specification.Add(CreateFieldSpecification(DatevFS.AmountSalesBase, DataFT.Amount, "Basis-Umsatz", 5, 13, false, CaptionSalesBase));
            specification.Add(CreateFieldSpecification(DatevFS.TagCurrencyBase, DataFT.String, "WKZ Basis-Umsatz", 6, 3, false, CaptionCurrencySalesBase));
            specification.Add(CreateFieldSpecification(DatevFS.Account, DataFT.Numeral, "Kontonummer", 7, 9, true, CaptionAccount, true, new[] { "Konto", "Kto" }));
            specification.Add(CreateFieldSpecification(DatevFS.AccountContra, DataFT.Numeral, "Gegenkonto (ohne BU-Schlüssel)", 8, 9, true, CaptionAccountContra, true, new[] { "Gegenkonto" }));
            specification.Add(CreateFieldSpecification(DatevFS.AccountingKey, DataFT.String, "BU-Schlüssel", 9, 2, false, CaptionAccountingKey));
            specification.Add(CreateFieldSpecification(DatevFS.DocumentDate, DataFT.Date, "Belegdatum", 10, 4, true));
            specification.Add(CreateFieldSpecification(DatevFS.DocumentField1, DataFT.String, "Belegfeld 1", 11, 36, false, string.Format(CaptionDocumentField, "1")));
        }

        /// <summary>
        /// Builds the 120-column booking layout: shared columns 1 to 11, explicit 12 to 20, eight
        /// document-information pairs at 21 to 36, explicit 37 to 47, twenty additional-information
        /// pairs at 48 to 87, and explicit 88 to 120. Each position from 1 to 120 is used exactly
        /// once, so inserting a column means renumbering everything after it, helper formulas
        /// included.
        /// </summary>
        private void CreateFormatSpecificationBookStack()
        {
            // The date pattern "ddmmjjjj" has no separators and is shared with the personal
            // accounts and opening balances; the impersonal accounts use "dd.mm.jjjj".
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_BOOK_STACK, FormatType.BookStack, "ddmmjjjj", CHAR_COMMA, CHAR_DOT);
            CreateFormatBookStackCommonFieldSpecifications(specification);
            specification.Add(CreateFieldSpecification(DatevFS.DocumentField2, DataFT.String, "Belegfeld 2", 12, 12, false, string.Format(CaptionDocumentField, "2")));
            specification.Add(CreateFieldSpecification(DatevFS.AmountDiscount, DataFT.Amount, "Skonto", 13, 11, false, null));
            specification.Add(CreateFieldSpecification(DatevFS.BookingText, DataFT.String, "Buchungstext", 14, 60, false, null, true, new[] { "Butext" }));
            specification.Add(CreateFieldSpecification(DatevFS.TagOpenItemLock, DataFT.Numeral, "Postensperre", 15, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.DiverseAddressNumber, DataFT.String, "Diverse Adressnummer", 16, 9, false));
            specification.Add(CreateFieldSpecification(DatevFS.BusinessPartnerBankContact, DataFT.Numeral, "Geschäftspartnerbank", 17, 3, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagIssueFee, DataFT.Numeral, "Sachverhalt", 18, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagInterestRateLock, DataFT.Numeral, "Zinssperre", 19, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.DocumentLink, DataFT.String, "Beleglink", 20, 210, false));
            // Exactly eight pairs fill 21 to 36. A different count would leave a hole before
            // "KOST1" at 37 or collide with it, because the later positions are hard-coded.
            for (int i = 1; i <= 8; i++)
            {
                AddDocumentInformationTypeAndValueSpecification(specification, i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.CostCenter, DataFT.String, "KOST1 - Kostenstelle", 37, 8, false, CaptionCost1Account, true, new[] { "Kost 1 - Kostenstelle", "KOST1" }));
            specification.Add(CreateFieldSpecification(DatevFS.CostObject, DataFT.String, "KOST2 - Kostenstelle", 38, 8, false, CaptionCost2Account, true, new[] { "Kost 2 - Kostenstelle", "KOST2" }));
            specification.Add(CreateFieldSpecification(DatevFS.CostQuantity, DataFT.Numeral, "KOST Menge", 39, 12, false, CaptionCostQuantity, false));
            specification.Add(CreateFieldSpecification(DatevFS.EuSalesTaxIdentificationNumber, DataFT.String, "EU-Land u. UStID", 40, 15, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.EuTaxRate, DataFT.Numeral, "EU-Steuersatz", 41, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagDifferentTaxType, DataFT.String, "Abw. Versteuerungsart", 42, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Issue_LL, DataFT.Numeral, "Sachverhalt L+L", 43, 2, false));
            specification.Add(CreateFieldSpecification(DatevFS.FunctionAddOn_LL, DataFT.Numeral, "Funktionsergänzung L+L", 44, 3, false));
            specification.Add(CreateFieldSpecification(DatevFS.AccountingKey49MainFunctionType, DataFT.Numeral, "BU 49 Hauptfunktionstyp", 45, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AccountingKey49MainFunctionNumber, DataFT.Numeral, "BU 49 Hauptfunktionsnummer", 46, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AccountingKey49FunctionAddOn, DataFT.Numeral, "BU 49 Funktionsergänzung", 47, 3, false, null, false));
            // Twenty pairs fill 48 to 87; a different count would misalign them with the
            // hard-coded "Stück" at 88.
            for (int i = 1; i <= 20; i++)
            {
                AddAdditionalInformationKindAndValueSpecification(specification, i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.QuantitySkr14, DataFT.Numeral, "Stück", 88, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.WeightSkr14, DataFT.Numeral, "Gewicht", 89, 11, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunalOpenItemFormOfPayment, DataFT.Numeral, "Zahlungsweise", 90, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunalOpenItemTypeOfClaim, DataFT.String, "Forderungsart", 91, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunalOpenItemYearOfAssessment, DataFT.Numeral, "Veranlagungsjahr", 92, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunalOpenItemDueDate, DataFT.Date, "Zugeordnete Fälligkeit", 93, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TypeOfDiscount, DataFT.Numeral, "Skontotyp", 94, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.OrderNumber, DataFT.String, "Auftragsnummer", 95, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.BookingTyp, DataFT.String, "Buchungstyp", 96, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DepositKeySalesTax, DataFT.Numeral, "USt-Schlüssel (Anzahlungen)", 97, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DepositEuCountry, DataFT.String, "EU-Mitgliedsstaat (Anzahlungen)", 98, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DepositIssue_LL, DataFT.Numeral, "Sachverhalt L+L (Anzahlungen)", 99, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DepositEuTaxRate, DataFT.Numeral, "EU-Steuersatz (Anzahlungen)", 100, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DepositAccountOfProceeds, DataFT.Numeral, "Erlöskonto (Anzahlungen)", 101, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagImportBatchProcessing, DataFT.String, "Herkunft-Kz", 102, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AccountingGuid, DataFT.String, "Buchungs GUID", 103, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CostDate, DataFT.Date, "KOST-Datum", 104, 8, false, null, false));
            // This column uses the heading "Mandatsreferenz" and accepts "SEPA-Mandatsreferenz",
            // the heading stem the personal-accounts helper uses, as an extra name.
            specification.Add(CreateFieldSpecification(DatevFS.SepaMandateReference, DataFT.String, "Mandatsreferenz", 105, 35, false, null, true, new[] { "SEPA-Mandatsreferenz" }));
            specification.Add(CreateFieldSpecification(DatevFS.TagDiscountDisabled, DataFT.Numeral, "Skontosperre", 106, 31, false, null, false));
            // Columns 107 to 113 and 120 are declared only so that positions stay aligned. They
            // map to DatevFS.TagCargoNotSupportedByBellaZoAllFormats and are flagged as not used by the export.
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.String, "Gesellschaftername", 107, 76, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.Numeral, "Beteiligtennummer", 108, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.String, "Identifikationsnummer", 109, 11, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.String, "Zeichennummer", 110, 20, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.Date, "Postensperre bis", 111, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.String, "Bezeichnung SoBil-Sachverhalt", 112, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.Numeral, "Kennzeichen SoBil-Buchung", 113, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagFixed, DataFT.Numeral, "Festschreibung", 114, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.ServiceDate, DataFT.Date, "Leistungsdatum", 115, 8, false));
            specification.Add(CreateFieldSpecification(DatevFS.DateTaxPeriod, DataFT.Date, "Datum Zuord. Steuerperiode", 116, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DueDate, DataFT.Date, "Fälligkeit", 117, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagGeneralReversal, DataFT.String, "Generalumkehr", 118, 1, false, null, true, new[] { "Generalumkehr (GU)" }));
            specification.Add(CreateFieldSpecification(DatevFS.TaxRate, DataFT.Numeral, "Steuersatz", 119, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCargoNotSupportedByBellaZoAllFormats, DataFT.String, "Land", 120, 2, false, null, false));

            // The layout is cached only after all of its columns are added. If an Add throws
            // partway through, nothing is stored and the next request builds it again.
            _specifications[FormatType.BookStack] = specification;
        }

        /// <summary>
        /// The smallest layout: account number (required), account label (required) and language
        /// id. Here the heading is "Kontonummer" with "Konto" as an extra name; the personal
        /// accounts reverse the two.
        /// </summary>
        private void CreateFormatSpecificationImpersonalAccounts()
        {
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_IMPERSONAL_ACCOUNTS, FormatType.ImpersonalAccounts, "dd.mm.jjjj", CHAR_COMMA, CHAR_DOT);
            specification.Add(CreateFieldSpecification(DatevFS.AccountNumber, DataFT.Numeral, "Kontonummer", 1, 9, true, null, true, new[] { "Konto" }));
            specification.Add(CreateFieldSpecification(DatevFS.ImpersonalAccountName, DataFT.String, "Kontobeschriftung", 2, 40, true));
            specification.Add(CreateFieldSpecification(DatevFS.LanguageId, DataFT.String, "Sprach-ID", 3, 50, false));

            _specifications[FormatType.ImpersonalAccounts] = specification;
        }

        /// <summary>
        /// Reuses shared columns 1 to 11 and adds only the booking text at 14. Positions 12 and 13
        /// are not declared, so 14 keeps its book stack numbering. Unlike the book stack, this
        /// booking text has no "Butext" extra name.
        /// </summary>
        private void CreateFormatSpecificationOpeningBalances()
        {
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_OPENING_BALANCES, FormatType.Balances, "ddmmjjjj", CHAR_COMMA, CHAR_DOT);
            CreateFormatBookStackCommonFieldSpecifications(specification);
            specification.Add(CreateFieldSpecification(DatevFS.BookingText, DataFT.String, "Buchungstext", 14, 60, false, null, true));

            _specifications[FormatType.Balances] = specification;
        }

        /// <summary>
        /// Builds the 243-column debtor/creditor layout with positions 1 to 243 and no gaps: names,
        /// address and communication at 1 to 40; bank contacts 1 to 5 at 41 to 95; 96 to 136;
        /// individual fields at 137 to 151; the invoice address at 152 to 164; bank contacts 6 to
        /// 10 at 165 to 219; and the remaining columns up to 243. The account number is the only
        /// required column. Positions are bytes, so this layout could grow to 255 at most.
        /// </summary>
        private void CreateFormatSpecificationPersonalAccounts()
        {
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_DEBITOR_CREDITOR_ACCOUNTS, FormatType.PersonalAccounts, "ddmmjjjj", CHAR_COMMA, CHAR_DOT);
            specification.Add(CreateFieldSpecification(DatevFS.AccountNumber, DataFT.Numeral, "Konto", 1, 9, true, null, true, new[] { "Kontonummer" }));
            specification.Add(CreateFieldSpecification(DatevFS.NameCompany, DataFT.String, "Name (Adressattyp Unternehmen)", 2, 50, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.LineOfBusiness, DataFT.String, "Unternehmensgegenstand", 3, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NameNaturalPerson, DataFT.String, "Name (Adressattyp natürl. Person)", 4, 30, false, CaptionNameNaturalPerson, true));
            specification.Add(CreateFieldSpecification(DatevFS.ForeNameNaturalPerson, DataFT.String, "Vorname (Adressattyp natürl. Person)", 5, 30, false, CaptionForeNameNaturalPerson, true));
            specification.Add(CreateFieldSpecification(DatevFS.NameUnspecific, DataFT.String, "Name (Adressattyp keine Angabe)", 6, 50, false, CaptionNameUnspecific, true));
            specification.Add(CreateFieldSpecification(DatevFS.RecipientType, DataFT.Numeral, "Adressattyp", 7, 1, false, CaptionRecipientType, true));
            specification.Add(CreateFieldSpecification(DatevFS.NameShortCut, DataFT.String, "Kurzbezeichnung", 8, 15, false, CaptionNameShortCut, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagEuCountry, DataFT.String, "EU-Land", 9, 2, false, CaptionTagEuCountry, true));
            specification.Add(CreateFieldSpecification(DatevFS.EuSalesTaxIdentificationNumber, DataFT.String, "EU-UStID", 10, 13, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Salutation, DataFT.String, "Anrede", 11, 30, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.AcademicDegrees, DataFT.String, "Titel/Akad. Grad", 12, 25, false, CaptionAcademicDegrees, true));
            specification.Add(CreateFieldSpecification(DatevFS.TitleOfNobility, DataFT.String, "Adelstitel", 13, 15, false, CaptionTitleOfNobility, false));
            specification.Add(CreateFieldSpecification(DatevFS.NamePrefix, DataFT.String, "Namensvorsatz", 14, 14, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AddressType, DataFT.String, "Adressart", 15, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Street, DataFT.String, "Straße", 16, 36, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.PoBox, DataFT.String, "Postfach", 17, 10, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.PostalCode, DataFT.String, "Postleitzahl", 18, 10, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.City, DataFT.String, "Ort", 19, 30, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.TagAddressCountry, DataFT.String, "Land", 20, 2, false, CaptionTagEuCountry, true));
            specification.Add(CreateFieldSpecification(DatevFS.ShippingAdditional, DataFT.String, "Versandzusatz", 21, 50, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.AddressAddOn, DataFT.String, "Adresszusatz", 22, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DifferentSalutation, DataFT.String, "Abweichende Anrede", 23, 30, false, CaptionDifferentSalutation, false));
            // The same DatevField serves both labels and again at 161 and 162; only the name,
            // position and caption tell them apart. Salutation, address type, street, PO box,
            // postal code, city, country, shipping add-on, address add-on and the validity dates
            // repeat the same way.
            specification.Add(CreateFieldSpecification(DatevFS.DifferentDeliveryLabel, DataFT.String, ("Abw. Zustellbezeichnung 1"), 24, 36, false, string.Format(CaptionDifferentDeliveryLabel, "1"), false));
            specification.Add(CreateFieldSpecification(DatevFS.DifferentDeliveryLabel, DataFT.String, ("Abw. Zustellbezeichnung 2"), 25, 36, false, string.Format(CaptionDifferentDeliveryLabel, "2"), false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCorrespondenceAddress, DataFT.Numeral, "Kennz. Korrespondenzadresse", 26, 1, false, CaptionTagAddressLetters, true));
            specification.Add(CreateFieldSpecification(DatevFS.AddressValidFrom, DataFT.Date, "Adresse Gültig von", 27, 8, false, CaptionAddressValidFrom, false));
            specification.Add(CreateFieldSpecification(DatevFS.AddressValidTo, DataFT.Date, "Adresse Gültig bis", 28, 8, false, CaptionAddressValidTo, false));
            specification.Add(CreateFieldSpecification(DatevFS.Phone, DataFT.String, "Telefon", 29, 60, false, CaptionCommuncation + ": " + CaptionPhone, true));
            specification.Add(CreateFieldSpecification(DatevFS.PhoneNotice, DataFT.String, "Bemerkung (Telefon)", 30, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionPhone, false));
            specification.Add(CreateFieldSpecification(DatevFS.PhoneManagement, DataFT.String, "Telefon Geschäftsleitung", 31, 60, false, CaptionCommuncation + ": " + CaptionPhoneManagement, false));
            specification.Add(CreateFieldSpecification(DatevFS.PhoneManagementNotice, DataFT.String, "Bemerkung (Telefon GL)", 32, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionPhoneManagement, false));
            specification.Add(CreateFieldSpecification(DatevFS.Email, DataFT.String, "E-Mail", 33, 60, false, CaptionCommuncation + ": " + CaptionEmail, true));
            specification.Add(CreateFieldSpecification(DatevFS.EmailNotice, DataFT.String, "Bemerkung (E-Mail)", 34, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionEmail, false));
            specification.Add(CreateFieldSpecification(DatevFS.WebSite, DataFT.String, "Internet", 35, 60, false, CaptionCommuncation + ": " + CaptionWebSite, true));
            specification.Add(CreateFieldSpecification(DatevFS.WebSiteNotice, DataFT.String, "Bemerkung (Internet)", 36, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionWebSite, false));
            specification.Add(CreateFieldSpecification(DatevFS.Fax, DataFT.String, "Fax", 37, 60, false, CaptionCommuncation + ": " + CaptionFax, true));
            specification.Add(CreateFieldSpecification(DatevFS.FaxNotice, DataFT.String, "Bemerkung (Fax)", 38, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionFax, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunicationMiscellaneous, DataFT.String, "Sonstige", 39, 60, false, CaptionCommuncation + ": " + CaptionMiscellaneous, false));
            specification.Add(CreateFieldSpecification(DatevFS.CommunicationMiscellaneousNotice, DataFT.String, "Bemerkung (Sonstige)", 40, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionMiscellaneous, false));
            // bankContact 1 to 5 gives offsets 41, 52, 63, 74 and 85. The last group ends at 95,
            // just before the filler at 96.
            for (byte bankContact = 1; bankContact <= 5; bankContact++)
            {
                byte offset = (byte)(41 + (11 * (bankContact - 1)));
                AddBankContactSpecifications(specification, bankContact, offset);
            }
            // This filler is exported, unlike the filler inside each bank contact group.
            specification.Add(CreateFieldSpecification(DatevFS.CargoFieldText, DataFT.String, "Leerfeld", 96, 3, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.SalutationLetters, DataFT.String, "Briefanrede", 97, 100, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.ComplimentaryClose, DataFT.String, "Grußformel", 98, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CustomerId, DataFT.String, "Kundennummer", 99, 15, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.TaxId, DataFT.String, "Steuernummer", 100, 20, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Language, DataFT.Numeral, "Sprache", 101, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ContactPerson, DataFT.String, "Ansprechpartner", 102, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Representative, DataFT.String, "Vertreter", 103, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.ClerkInCharge, DataFT.String, "Sachbearbeiter", 104, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.TagDiverseAccount, DataFT.Numeral, "Diverse-Konto", 105, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.OutPutDevice, DataFT.Numeral, "Ausgabeziel", 106, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CurrencyControl, DataFT.String, "Währungssteuerung", 107, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.CreditLimitDebitor, DataFT.Amount, "Kreditlimit (Debitor)", 108, 16, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TermOfPayment, DataFT.Numeral, "Zahlungsbedingung", 109, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TimeForPaymentDebitor, DataFT.Numeral, "Fälligkeit in Tagen (Debitor)", 110, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DiscountPercentageDebitor, DataFT.Numeral, "Skonto in Prozent (Debitor)", 111, 5, false, null, false));
            AddTermOfPaymentsCreditorSpecifications(specification, 1, 112);
            AddTermOfPaymentsCreditorSpecifications(specification, 2, 114);
            // The gross term 3 is a single 3-character column, which is why terms 4 and 5 start at
            // 117 rather than 116.
            specification.Add(CreateFieldSpecification(DatevFS.TermOfPaymentCreditorBrutto, DataFT.Numeral, "Kreditoren-Ziel 3 Brutto", 116, 3, false, null, false));
            AddTermOfPaymentsCreditorSpecifications(specification, 4, 117);
            AddTermOfPaymentsCreditorSpecifications(specification, 5, 119);
            specification.Add(CreateFieldSpecification(DatevFS.TagReminder, DataFT.Numeral, "Mahnung", 121, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagAbstractOfAccount, DataFT.Numeral, "Kontoauszug", 122, 1, false, null, false));
            // The three reminder texts share DatevFS.TextReminder as Numeral columns of length 1,
            // and the interest rates at 130 to 132 share one field in the same way; name and
            // position distinguish them.
            specification.Add(CreateFieldSpecification(DatevFS.TextReminder, DataFT.Numeral, "Mahntext 1", 123, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TextReminder, DataFT.Numeral, "Mahntext 2", 124, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TextReminder, DataFT.Numeral, "Mahntext 3", 125, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TextAbstractOfAccount, DataFT.Numeral, "Kontoauszugstext", 126, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderLimitAmount, DataFT.Numeral, "Mahnlimit Betrag", 127, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderLimitPercentage, DataFT.Numeral, "Mahnlimit %", 128, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagInterestCalculation, DataFT.Numeral, "Zinsberechnung", 129, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderInterestRate, DataFT.Numeral, "Mahnzinssatz 1", 130, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderInterestRate, DataFT.Numeral, "Mahnzinssatz 2", 131, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderInterestRate, DataFT.Numeral, "Mahnzinssatz 3", 132, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagDirectDebit, DataFT.String, "Lastschrift", 133, 1, false, CaptionTagDirectDebit, true));
            specification.Add(CreateFieldSpecification(DatevFS.TagDirectDebitType, DataFT.String, "Verfahren", 134, 1, false, CaptionDirectDebitType, true));
            specification.Add(CreateFieldSpecification(DatevFS.MandatoryClientBankContact, DataFT.Numeral, "Mandantenbank", 135, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagPaymentMedium, DataFT.String, "Zahlungsträger", 136, 1, false, null, false));
            // The counter starts at 137, and after 15 post-increments it stands at 152, matching
            // the next hard-coded column. These fields reuse DatevFS.AdditionalInformationValue,
            // the book stack's value field, but here they have length 40 and are not exported.
            byte position = 137;
            for (byte i = 1; i <= 15; i++)
            {
                specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationValue, DataFT.String, "Indiv. Feld " + i, position++, 40, false, null, false));
            }
            // Columns 152 to 164 repeat the main address for the invoice address with the same
            // DatevField values, and none of them is exported.
            specification.Add(CreateFieldSpecification(DatevFS.DifferentSalutation, DataFT.String, "Abweichende Anrede Rechnungsadresse", 152, 30, false, (CaptionDifferentSalutation + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.AddressType, DataFT.String, "Adressart Rechnungsadresse", 153, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Street, DataFT.String, "Straße Rechnungsadresse", 154, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.PoBox, DataFT.String, "Postfach Rechnungsadresse", 155, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.PostalCode, DataFT.String, "Postleitzahl Rechnungsadresse", 156, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.City, DataFT.String, "Ort Rechnungsadresse", 157, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagAddressCountry, DataFT.String, "Land Rechnungsadresse", 158, 2, false, (CaptionTagEuCountry + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.ShippingAdditional, DataFT.String, "Versandzusatz Rechnungsadresse", 159, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AddressAddOn, DataFT.String, "Adresszusatz Rechnungsadresse", 160, 36, false, null, false));
            AddSpecifikationDifferentDeliveryLabelInvoiceAddress(1, 161, specification);
            AddSpecifikationDifferentDeliveryLabelInvoiceAddress(2, 162, specification);
            specification.Add(CreateFieldSpecification(DatevFS.AddressValidFrom, DataFT.Date, "Adresse Gültig von Rechnungsadresse", 163, 8, false, (CaptionAddressValidFrom + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.AddressValidTo, DataFT.Date, "Adresse Gültig bis Rechnungsadresse", 164, 8, false, (CaptionAddressValidTo + " " + CaptionInvoiceAddress), false));
            // The second five contacts start at 165, 176, 187, 198 and 209 and end at 219. Their
            // numbers, 5 + bankContact, run 6 to 10, so their headings differ from those of the
            // first group.
            for (byte bankContact = 1; bankContact <= 5; bankContact++)
            {
                byte offset = (byte)(165 + (11 * (bankContact - 1)));
                AddBankContactSpecifications(specification, (byte)(5 + bankContact), offset);
            }
            specification.Add(CreateFieldSpecification(DatevFS.NumberForeignSystem, DataFT.String, "Nummer Fremdsystem", 220, 15, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagInsolvent, DataFT.Numeral, "Insolvent", 221, 1, false, null, false));
            // i from 1 to 10 gives positions 222 to 231.
            for (byte i = 1; i <= 10; i++)
            {
                AddSepaMandateReference(specification, (byte)(221 + i), i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.LinkedOpAccount, DataFT.Numeral, "Verknüpftes OPOS-Konto", 232, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ReminderDisabledUntil, DataFT.Date, "Mahnsperre bis", 233, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.DirectDebitDisabledUntil, DataFT.Date, "Lastschriftsperre bis", 234, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.PaymentDisabledUntil, DataFT.Date, "Zahlsperre bis", 235, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.TagCharging, DataFT.Numeral, "Gebührenberechnung", 236, 1, false, null, false));
            // Fees 1 to 3 land at 237 to 239.
            for (byte i = 1; i <= 3; i++)
            {
                AddReminderFee(specification, (byte)(236 + i), i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.TagFlatRateCalculation, DataFT.Numeral, "Pauschalenberechnung", 240, 1, false, null, false));
            // The rates land at 241 to 243, the last columns of the layout.
            for (byte i = 1; i <= 3; i++)
            {
                AddDelayFlatRate(specification, (byte)(240 + i), i);
            }
            _specifications[FormatType.PersonalAccounts] = specification;
        }

        /// <summary>
        /// Calls GetFormatSpecification for each type that
        /// FormatTypeExtension.GetSupportedFormatTypes yields, so only those types are built and
        /// already cached types are skipped. A listed type that has no case in the switch throws
        /// NotImplementedException here.
        /// </summary>
        private void EnsureFormatSpecificationsAreCreated()
        {
            foreach (var formatType in FormatTypeExtension.GetSupportedFormatTypes())
            {
                GetFormatSpecification(formatType);
            }
        }
    }
}
