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
    public sealed class PluginDatevFormatSpecificationCreation : Plugin, IPluginDatevFormatSpecificationCreation
    {
        /// <summary>
        /// The cache holds at most one specification per format type. Entries are only added and
        /// never removed.
        /// </summary>
        private readonly Dictionary<FormatType, IDatevFormatSpecification> _specifications = new Dictionary<FormatType, IDatevFormatSpecification>();

        public const char CHAR_COMMA = ',';

        public const char CHAR_DOT = '.';

        /// <summary>
        /// These identifiers are passed to each specification's constructor. Each of the four
        /// layouts gets its own value.
        /// </summary>
        public const byte ID_FORMAT_SPECIFICATION_BOOK_STACK = 3;

        public const byte ID_FORMAT_SPECIFICATION_DEBITOR_CREDITOR_ACCOUNTS = 2;

        public const byte ID_FORMAT_SPECIFICATION_IMPERSONAL_ACCOUNTS = 1;

        public const byte ID_FORMAT_SPECIFICATION_OPENING_BALANCES = 4;

        /// <summary>
        /// Specifications are built lazily on first request and then cached by format type, so
        /// later calls return the same instance. The switch must call a Create method that stores
        /// its result under the same key that is requested. Otherwise the dictionary lookup after
        /// it throws KeyNotFoundException.
        /// </summary>
        public IDatevFormatSpecification GetFormatSpecification(FormatType formatType)
        {
            if (!_specifications.ContainsKey(formatType))
            {
                switch (formatType)
                {
                    case FormatType.FormatSpecificationImpersonalAccounts: CreateFormatSpecificationImpersonalAccounts(); break;
                    case FormatType.FormatSpecificationPersonalAccounts: CreateFormatSpecificationPersonalAccounts(); break;
                    case FormatType.FormatSpecificationBookStack: CreateFormatSpecificationBookStack(); break;
                    case FormatType.FormatSpecificationOpeningBalances: CreateFormatSpecificationOpeningBalances(); break;
                    // Format types without a builder fail here instead of returning null.
                    default: throw new System.NotImplementedException();
                }
            }
            // This is reached only after the matching Create method has stored the entry, or when
            // it was already cached.
            return _specifications[formatType];
        }

        /// <summary>
        /// Building every supported type first ensures that the returned values cover all of them
        /// and not only those requested earlier. The result is the dictionary's live value
        /// collection.
        /// </summary>
        public IEnumerable<IDatevFormatSpecification> GetFormatSpecifications()
        {
            EnsureFormatSpecificationsAreCreated();
            return _specifications.Values;
        }

        /// <summary>
        /// This returns only the specifications whose CanUseForImport is true. Filtering happens
        /// lazily on enumeration.
        /// </summary>
        public IEnumerable<IDatevFormatSpecification> GetImportableFormatSpecifications()
        {
            return GetFormatSpecifications().Where(fs => fs.CanUseForImport);
        }

        private static void AddAdditionalInformationKindAndValueSpecification(IDatevFormatSpecification specification, int number)
        {
            // Positions are computed so that the twenty kind/value pairs fill columns 48 to 87 of
            // the booking batch. Each pair takes two columns: number 1 gives 48 and 49, number 2
            // gives 50 and 51, and number 20 gives 86 and 87. The next fixed column, "Stück",
            // therefore sits at 88. Changing the base 48 or the step 2 shifts every later pair and
            // breaks that layout.
            byte position = (byte)(((2 * (number - 1)) + 48));
            // The kind column allows 20 characters and the value column allows 210, matching the
            // document information pairs.
            specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationKind, DataFT.Text, string.Concat("Zusatzinformation - Art ", number), position++, 20, false));
            // The second header spelling, without a space before "Inhalt", is also accepted on
            // import.
            specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationValue, DataFT.Text, ("Zusatzinformation - Inhalt " + number), position, 210, false, null, true, new[] { "Zusatzinformation- Inhalt " + number }));
        }

        /// <summary>
        /// This adds eleven fields, starting at offset and ending at offset + 10. Only the last Add
        /// uses offset without incrementing it. Callers step their offsets by 11, so adding or
        /// removing a field here changes that stride and moves every later column in both bank
        /// contact loops.
        /// </summary>
        private static void AddBankContactSpecifications(IDatevFormatSpecification specification, byte number, byte offset)
        {
            specification.Add(CreateFieldSpecification(DatevFS.Bankleitzahl, DataFT.Text, ("Bankleitzahl " + number), offset++, 8, false, string.Format(CaptionBankContact, number, CaptionBankCodeNumber), true));
            specification.Add(CreateFieldSpecification(DatevFS.BezeichnungSaldobankettikettBank, DataFT.Text, ("Bankbezeichnung " + number), offset++, 30, false, string.Format(CaptionBankContact, number, CaptionBankName), true));
            specification.Add(CreateFieldSpecification(DatevFS.BankettikettNrbank, DataFT.Text, ("Bank-Kontonummer " + number), offset++, 10, false, string.Format(CaptionBankContact, number, CaptionBankAccountNumber), true));
            specification.Add(CreateFieldSpecification(DatevFS.LandCodeOfBankettikett, DataFT.Text, ("Länderkennzeichen " + number), offset++, 2, false, string.Format(CaptionBankContact, number, CaptionTagEuCountry), true));
            specification.Add(CreateFieldSpecification(DatevFS.IBAN, DataFT.Text, ("IBAN-Nr. " + number), offset++, 34, false, string.Format(CaptionBankContact, number, CaptionIban), true));
            // The empty column inside every bank contact is kept so that the eleven-column stride
            // holds. It is flagged as not used by the export.
            specification.Add(CreateFieldSpecification(DatevFS.Leerfeld, DataFT.Text, ("Leerfeld"), offset++, 1, false, CaptionCargoField, false));
            specification.Add(CreateFieldSpecification(DatevFS.SWIFTCode, DataFT.Text, ("SWIFT-Code " + number), offset++, 11, false, string.Format(CaptionBankContact, number, CaptionSwiftCode), true));
            specification.Add(CreateFieldSpecification(DatevFS.AbweichenderKontoinhaber, DataFT.Text, ("Abw. Kontoinhaber " + number), offset++, 70, false, string.Format(CaptionBankContact, number, CaptionDifferentBankAccountOwner), true));
            // The alternative name accepts the hyphenated spelling "Haupt-Bankverb." for the same
            // column.
            specification.Add(CreateFieldSpecification(DatevFS.KennzeichenHauptBankverbundenes, DataFT.Text, ("Kennz. Hauptbankverb. " + number), offset++, 1, false, string.Format(CaptionBankContact, number, CaptionTagMainBankContact), true, new[] { "Kennz. Haupt-Bankverb. " + number }));
            specification.Add(CreateFieldSpecification(DatevFS.BankverbindungsgueltigAb, DataFT.Date, ("Bankverb. " + number + " Gültig von"), offset++, 8, false, string.Format(CaptionBankContact, number, CaptionValidFrom), true));
            specification.Add(CreateFieldSpecification(DatevFS.BankverbindunggueltigBis, DataFT.Date, ("Bankverb. " + number + " Gültig bis"), offset, 8, false, string.Format(CaptionBankContact, number, CaptionValidTo), true));
        }

        private static void AddDelayFlatRate(IDatevFormatSpecification specification, byte position, byte number)
        {
            // Every delay flat rate uses the same DatevFS.Verzugspauschale1 value. Name and
            // position are what tell the three apart.
            specification.Add(CreateFieldSpecification(DatevFS.Verzugspauschale1, DataFT.Currency, ("Verzugspauschale" + " " + number), position, 6, false));
        }

        private static void AddDocumentInformationTypeAndValueSpecification(IDatevFormatSpecification specification, int number)
        {
            // Positions are computed so that the eight document information pairs fill columns 21
            // to 36. Number 1 gives 21 and 22, and number 8 gives 35 and 36. KOST1 at 37 follows
            // directly, so the base 21 must stay one past "Beleglink" at 20.
            byte position = (byte)((2 * (number - 1)) + 21);
            specification.Add(CreateFieldSpecification(DatevFS.DocumentInformationType, DataFT.Text, "Beleginfo - Art " + number, position++, 20, false));
            specification.Add(CreateFieldSpecification(DatevFS.DocumentInformationValue, DataFT.Text, "Beleginfo - Inhalt " + number, position, 210, false));
        }

        private static void AddReminderFee(IDatevFormatSpecification specification, byte position, byte number)
        {
            // Every reminder fee uses the same DatevFS.Mahngebuehr1 value, and all three are
            // excluded from the export.
            specification.Add(CreateFieldSpecification(DatevFS.Mahngebuehr1, DataFT.Currency, "Mahngebühr" + " " + number, position, 5, false, null, false));
        }

        private static void AddSepaMandateReference(IDatevFormatSpecification specification, byte position, byte number)
        {
            // All ten mandate references share DatevFS.SepaMandateReference and are told apart by
            // name and position. They are used by the export.
            specification.Add(CreateFieldSpecification(DatevFS.SepaMandateReference, DataFT.Text, "SEPA-Mandatsreferenz" + " " + number, position, 35, false, null, true));
        }

        private static void AddSpecifikationDifferentDeliveryLabelInvoiceAddress(int number, byte position, IDatevFormatSpecification specification)
        {
            // The export flag is given by name here, so the trailing null still fills
            // additionalNames positionally.
            specification.Add(CreateFieldSpecification(DatevFS.AbweichendeDeliveryLabel1, DataFT.Text, ("Abw. Zustellbezeichnung " + number + " Rechnungsadresse"), position,
                36, false, (string.Format(CaptionDifferentDeliveryLabel, number) + " " + CaptionInvoiceAddress), isUsedByBellaZoExport: false, null));
        }

        private static void AddTermOfPaymentsCreditorSpecifications(IDatevFormatSpecification specification, int number, int offset)
        {
            // Positions are cast to byte. Offsets above 254 would wrap around silently, because
            // the second column uses offset + 1.
            specification.Add(CreateFieldSpecification(DatevFS.KreditorenZiel, DataFT.Number, string.Format("Kreditoren-Ziel {0} (Tage)", number), (byte)offset, 2, false, string.Format(CaptionCreditorPaymentTerm, number), false));
            specification.Add(CreateFieldSpecification(DatevFS.KreditorenSkonto, DataFT.Number, string.Format("Kreditoren-Skonto {0} (%)", number), (byte)(offset + 1), 5, false, string.Format(CaptionCreditorDiscountPercentage, number), false));
        }

        /// <summary>
        /// Every field specification carries exactly one data entry, which holds its column name,
        /// position, maximum length, required flag, caption, export flag and alternative header
        /// names. The alternative names let headers that differ from name still be matched, as in
        /// "Konto" for "Kontonummer". When caption is left null, no caption text is supplied for
        /// the field.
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
            fieldSpecification.Add(new DatevFieldSpecificationData(fieldSpecification, name, position, maxLength, required, caption, isUsedByBellaZoExport, additionalNames));
            return fieldSpecification;
        }

        /// <summary>
        /// These are the first eleven columns shared by the booking batch and the opening balances.
        /// The required ones are amount, debit/credit flag, account, contra account and document
        /// date. Both callers add further columns with numbers after 11, so positions here must
        /// stay 1 to 11.
        /// </summary>
        private void CreateFormatBookStackCommonFieldSpecifications(DatevFormatSpecification specification)
        {
            // Alternative names accept headers written as "Umsatz" or with the long debit/credit
            // wording, besides the main name.
            specification.Add(CreateFieldSpecification(DatevFS.Umsatz, DataFT.Currency, "Umsatz (ohne Soll/Haben-Kz)", 1, 13, true, CaptionSales,
                                                    true, new[] { "Umsatz", "Umsatz (ohne Soll/Haben-Kennzeichen)" }));
            specification.Add(CreateFieldSpecification(DatevFS.SollHabenKennzeichen, DataFT.Text, "Soll/Haben-Kennzeichen", 2, 1, true, CaptionTagDebitCredit, true, new[] { "S/H", "Soll/Haben" }));
            specification.Add(CreateFieldSpecification(DatevFS.WkzUmsatz, DataFT.Text, "WKZ Umsatz", 3, 3, false, CaptionTagCurrency));
            specification.Add(CreateFieldSpecification(DatevFS.Kurs, DataFT.Number, "Kurs", 4, 11, false, CaptionExchangeRate));
            specification.Add(CreateFieldSpecification(DatevFS.BasisUmsatz, DataFT.Currency, "Basis-Umsatz", 5, 13, false, CaptionSalesBase));
            specification.Add(CreateFieldSpecification(DatevFS.WkzBasisUmsatz, DataFT.Text, "WKZ Basis-Umsatz", 6, 3, false, CaptionCurrencySalesBase));
            specification.Add(CreateFieldSpecification(DatevFS.KontonummerNumeric, DataFT.Number, "Kontonummer", 7, 9, true, CaptionAccount, true, new[] { "Konto", "Kto" }));
            specification.Add(CreateFieldSpecification(DatevFS.Gegenkontonummer, DataFT.Number, "Gegenkonto (ohne BU-Schlüssel)", 8, 9, true, CaptionAccountContra, true, new[] { "Gegenkonto" }));
            specification.Add(CreateFieldSpecification(DatevFS.BuSchluessel, DataFT.Text, "BU-Schlüssel", 9, 2, false, CaptionAccountingKey));
            // The maximum length is 4 here, which is shorter than the eight-character date format
            // given to both specifications that use these common columns.
            specification.Add(CreateFieldSpecification(DatevFS.Belegdatum, DataFT.Date, "Belegdatum", 10, 4, true));
            specification.Add(CreateFieldSpecification(DatevFS.BelegfeldOne, DataFT.Text, "Belegfeld 1", 11, 36, false, string.Format(CaptionDocumentField, "1")));
        }

        private void CreateFormatSpecificationBookStack()
        {
            // The booking batch uses "ddmmjjjj" dates and a comma as decimal separator. The common
            // columns 1 to 11 must be added before the ones below, which continue at position 12.
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_BOOK_STACK, FormatType.FormatSpecificationBookStack, "ddmmjjjj", CHAR_COMMA);
            CreateFormatBookStackCommonFieldSpecifications(specification);
            specification.Add(CreateFieldSpecification(DatevFS.BelegfeldTwo, DataFT.Text, "Belegfeld 2", 12, 12, false, string.Format(CaptionDocumentField, "2")));
            specification.Add(CreateFieldSpecification(DatevFS.Skonto, DataFT.Currency, "Skonto", 13, 11, false, null));
            // "Buchungstext" also accepts the short header "Butext".
            specification.Add(CreateFieldSpecification(DatevFS.Buchungstext, DataFT.Text, "Buchungstext", 14, 60, false, null, true, new[] { "Butext" }));
            specification.Add(CreateFieldSpecification(DatevFS.Postensperre, DataFT.Number, "Postensperre", 15, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.DiverseAdressnummer, DataFT.Text, "Diverse Adressnummer", 16, 9, false));
            specification.Add(CreateFieldSpecification(DatevFS.Geschaeftspartnerbank, DataFT.Number, "Geschäftspartnerbank", 17, 3, false));
            specification.Add(CreateFieldSpecification(DatevFS.Sachverhalt, DataFT.Number, "Sachverhalt", 18, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Zinssperre, DataFT.Number, "Zinssperre", 19, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.Beleglink, DataFT.Text, "Beleglink", 20, 210, false));
            for (int i = 1; i <= 8; i++)
            {
                AddDocumentInformationTypeAndValueSpecification(specification, i);
            }
            // Each cost center column also accepts the spaced spelling and the bare "KOST1" or
            // "KOST2" as headers.
            specification.Add(CreateFieldSpecification(DatevFS.Kost1Kostenstelle, DataFT.Text, "KOST1 - Kostenstelle", 37, 8, false, CaptionCost1Account, true, new[] { "Kost 1 - Kostenstelle", "KOST1" }));
            specification.Add(CreateFieldSpecification(DatevFS.Kost2Kostenstelle, DataFT.Text, "KOST2 - Kostenstelle", 38, 8, false, CaptionCost2Account, true, new[] { "Kost 2 - Kostenstelle", "KOST2" }));
            specification.Add(CreateFieldSpecification(DatevFS.KostMenge, DataFT.Number, "KOST Menge", 39, 12, false, CaptionCostQuantity, false));
            specification.Add(CreateFieldSpecification(DatevFS.EU_UStID, DataFT.Text, "EU-Land u. UStID", 40, 15, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.EUSteuersatz, DataFT.Number, "EU-Steuersatz", 41, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.AbweichendeVersteuerungsart, DataFT.Text, "Abw. Versteuerungsart", 42, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.SachverhaltUndLPlus, DataFT.Number, "Sachverhalt L+L", 43, 2, false));
            specification.Add(CreateFieldSpecification(DatevFS.FunktionsergaenzungLPlus, DataFT.Number, "Funktionsergänzung L+L", 44, 3, false));
            specification.Add(CreateFieldSpecification(DatevFS.Bu49Hauptfunktionstyp, DataFT.Number, "BU 49 Hauptfunktionstyp", 45, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Bu49Hauptfunktionsnummer, DataFT.Number, "BU 49 Hauptfunktionsnummer", 46, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Bu49Funktionsergaenzung, DataFT.Number, "BU 49 Funktionsergänzung", 47, 3, false, null, false));
            for (int i = 1; i <= 20; i++)
            {
                AddAdditionalInformationKindAndValueSpecification(specification, i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.Stueck, DataFT.Number, "Stück", 88, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Gewicht, DataFT.Number, "Gewicht", 89, 11, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Zahlungsweise, DataFT.Number, "Zahlungsweise", 90, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Forderungsart, DataFT.Text, "Forderungsart", 91, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Veranlagungsjahr, DataFT.Number, "Veranlagungsjahr", 92, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ZugeordneteFaelligkeit, DataFT.Date, "Zugeordnete Fälligkeit", 93, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Skontotyp, DataFT.Number, "Skontotyp", 94, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Auftragsnummer, DataFT.Text, "Auftragsnummer", 95, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Buchungstyp, DataFT.Text, "Buchungstyp", 96, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.UstSchluesselAnzahlungen, DataFT.Number, "USt-Schlüssel (Anzahlungen)", 97, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.EUMitgliedsstaatAnzahlungen, DataFT.Text, "EU-Mitgliedsstaat (Anzahlungen)", 98, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.SachverhaltLuPlusAnzahlungen, DataFT.Number, "Sachverhalt L+L (Anzahlungen)", 99, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.EUSteuersatzAnzahlungen, DataFT.Number, "EU-Steuersatz (Anzahlungen)", 100, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Erloeskontonummer_Anzahlungen, DataFT.Number, "Erlöskonto (Anzahlungen)", 101, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.HerkunftKZ, DataFT.Text, "Herkunft-Kz", 102, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.BuchungsGuid, DataFT.Text, "Buchungs GUID", 103, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.KOSTDatum, DataFT.Date, "KOST-Datum", 104, 8, false, null, false));
            // The older header "SEPA-Mandatsreferenz" is accepted as an alternative for this
            // column.
            specification.Add(CreateFieldSpecification(DatevFS.SepaMandateReference, DataFT.Text, "Mandatsreferenz", 105, 35, false, null, true, new[] { "SEPA-Mandatsreferenz" }));
            specification.Add(CreateFieldSpecification(DatevFS.SkontoSperre, DataFT.Number, "Skontosperre", 106, 31, false, null, false));
            // Columns 107 to 113 and 120 are declared only so that positions stay aligned. They
            // map to DatevFS.NotSupported and are flagged as not used by the export.
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Text, "Gesellschaftername", 107, 76, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Number, "Beteiligtennummer", 108, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Text, "Identifikationsnummer", 109, 11, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Text, "Zeichennummer", 110, 20, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Date, "Postensperre bis", 111, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Text, "Bezeichnung SoBil-Sachverhalt", 112, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Number, "Kennzeichen SoBil-Buchung", 113, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Festschreibung, DataFT.Number, "Festschreibung", 114, 1, false));
            specification.Add(CreateFieldSpecification(DatevFS.Leistungsdatum, DataFT.Date, "Leistungsdatum", 115, 8, false));
            specification.Add(CreateFieldSpecification(DatevFS.DatumZuordSteuerperiode, DataFT.Date, "Datum Zuord. Steuerperiode", 116, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Faelligkeit, DataFT.Date, "Fälligkeit", 117, 8, false, null, false));
            // Headers written as "Generalumkehr (GU)" map to this column too.
            specification.Add(CreateFieldSpecification(DatevFS.Generalumkehr, DataFT.Text, "Generalumkehr", 118, 1, false, null, true, new[] { "Generalumkehr (GU)" }));
            specification.Add(CreateFieldSpecification(DatevFS.Steuersatz, DataFT.Number, "Steuersatz", 119, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.NotSupported, DataFT.Text, "Land", 120, 2, false, null, false));

            // Storing under the requested key is what lets GetFormatSpecification return this
            // instance.
            _specifications[FormatType.FormatSpecificationBookStack] = specification;
        }

        private void CreateFormatSpecificationImpersonalAccounts()
        {
            // General ledger accounts use dotted dates "dd.mm.jjjj" and pass no separator
            // characters, unlike the other three formats. The layout has only three columns, and
            // account number and label are required.
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_IMPERSONAL_ACCOUNTS, FormatType.FormatSpecificationImpersonalAccounts, "dd.mm.jjjj");
            specification.Add(CreateFieldSpecification(DatevFS.Kontonummer, DataFT.Number, "Kontonummer", 1, 9, true, null, true, new[] { "Konto" }));
            specification.Add(CreateFieldSpecification(DatevFS.Kontobeschriftung, DataFT.Text, "Kontobeschriftung", 2, 40, true));
            specification.Add(CreateFieldSpecification(DatevFS.SprachId, DataFT.Text, "Sprach-ID", 3, 50, false));

            _specifications[FormatType.FormatSpecificationImpersonalAccounts] = specification;
        }

        private void CreateFormatSpecificationOpeningBalances()
        {
            // Opening balances reuse columns 1 to 11 of the booking batch and then jump to
            // "Buchungstext" at 14. Positions 12 and 13 are not defined in this layout, so
            // positions are not contiguous.
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_OPENING_BALANCES, FormatType.FormatSpecificationOpeningBalances, "ddmmjjjj", CHAR_COMMA);
            CreateFormatBookStackCommonFieldSpecifications(specification);
            specification.Add(CreateFieldSpecification(DatevFS.Buchungstext, DataFT.Text, "Buchungstext", 14, 60, false, null, true));

            _specifications[FormatType.FormatSpecificationOpeningBalances] = specification;
        }

        private void CreateFormatSpecificationPersonalAccounts()
        {
            // Debtor/creditor master data is the only layout that passes both the comma and the
            // dot character to its specification.
            var specification = new DatevFormatSpecification(ID_FORMAT_SPECIFICATION_DEBITOR_CREDITOR_ACCOUNTS, FormatType.FormatSpecificationPersonalAccounts, "ddmmjjjj", CHAR_COMMA, CHAR_DOT);
            specification.Add(CreateFieldSpecification(DatevFS.Kontonummer, DataFT.Number, "Konto", 1, 9, true, null, true, new[] { "Kontonummer" }));
            // Only the account number is required in this layout. Every name and address column is
            // optional.
            specification.Add(CreateFieldSpecification(DatevFS.Name_UnternehmenMustBeEmpty, DataFT.Text, "Name (Adressattyp Unternehmen)", 2, 50, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Unternehmensgegenstand, DataFT.Text, "Unternehmensgegenstand", 3, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Name_NatuerlichePerson, DataFT.Text, "Name (Adressattyp natürl. Person)", 4, 30, false, CaptionNameNaturalPerson, true));
            specification.Add(CreateFieldSpecification(DatevFS.Vorname_NatuerlichePerson, DataFT.Text, "Vorname (Adressattyp natürl. Person)", 5, 30, false, CaptionForeNameNaturalPerson, true));
            specification.Add(CreateFieldSpecification(DatevFS.Name_UnspezifischMustBeEmpty, DataFT.Text, "Name (Adressattyp keine Angabe)", 6, 50, false, CaptionNameUnspecific, true));
            specification.Add(CreateFieldSpecification(DatevFS.Adressattyp, DataFT.Number, "Adressattyp", 7, 1, false, CaptionRecipientType, true));
            specification.Add(CreateFieldSpecification(DatevFS.Kurzbezeichnung, DataFT.Text, "Kurzbezeichnung", 8, 15, false, CaptionNameShortCut, false));
            specification.Add(CreateFieldSpecification(DatevFS.EU_Land, DataFT.Text, "EU-Land", 9, 2, false, CaptionTagEuCountry, true));
            specification.Add(CreateFieldSpecification(DatevFS.EU_UStID, DataFT.Text, "EU-UStID", 10, 13, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Anrede, DataFT.Text, "Anrede", 11, 30, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Titel, DataFT.Text, "Titel/Akad. Grad", 12, 25, false, CaptionAcademicDegrees, true));
            specification.Add(CreateFieldSpecification(DatevFS.Adelstitel, DataFT.Text, "Adelstitel", 13, 15, false, CaptionTitleOfNobility, false));
            specification.Add(CreateFieldSpecification(DatevFS.Namensvorsatz, DataFT.Text, "Namensvorsatz", 14, 14, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Adressart, DataFT.Text, "Adressart", 15, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Strasse, DataFT.Text, "Straße", 16, 36, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Postfach, DataFT.Text, "Postfach", 17, 10, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Postleitzahl, DataFT.Text, "Postleitzahl", 18, 10, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Ort, DataFT.Text, "Ort", 19, 30, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Land, DataFT.Text, "Land", 20, 2, false, CaptionTagEuCountry, true));
            specification.Add(CreateFieldSpecification(DatevFS.Versandzusatz, DataFT.Text, "Versandzusatz", 21, 50, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Adresszusatz, DataFT.Text, "Adresszusatz", 22, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Anrede_Abweichend, DataFT.Text, "Abweichende Anrede", 23, 30, false, CaptionDifferentSalutation, false));
            specification.Add(CreateFieldSpecification(DatevFS.AbweichendeDeliveryLabel1, DataFT.Text, ("Abw. Zustellbezeichnung 1"), 24, 36, false, string.Format(CaptionDifferentDeliveryLabel, "1"), false));
            specification.Add(CreateFieldSpecification(DatevFS.AbweichendeDeliveryLabel1, DataFT.Text, ("Abw. Zustellbezeichnung 2"), 25, 36, false, string.Format(CaptionDifferentDeliveryLabel, "2"), false));
            specification.Add(CreateFieldSpecification(DatevFS.Tag_Adressart, DataFT.Number, "Kennz. Korrespondenzadresse", 26, 1, false, CaptionTagAddressLetters, true));
            specification.Add(CreateFieldSpecification(DatevFS.AdresseGueltigVon, DataFT.Date, "Adresse Gültig von", 27, 8, false, CaptionAddressValidFrom, false));
            specification.Add(CreateFieldSpecification(DatevFS.AdresseGueltigBis, DataFT.Date, "Adresse Gültig bis", 28, 8, false, CaptionAddressValidTo, false));
            specification.Add(CreateFieldSpecification(DatevFS.Telefon, DataFT.Text, "Telefon", 29, 60, false, CaptionCommuncation + ": " + CaptionPhone, true));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Telefon, DataFT.Text, "Bemerkung (Telefon)", 30, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionPhone, false));
            specification.Add(CreateFieldSpecification(DatevFS.Telefon_Gf, DataFT.Text, "Telefon Geschäftsleitung", 31, 60, false, CaptionCommuncation + ": " + CaptionPhoneManagement, false));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Telefon_Gf, DataFT.Text, "Bemerkung (Telefon GL)", 32, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionPhoneManagement, false));
            specification.Add(CreateFieldSpecification(DatevFS.Email, DataFT.Text, "E-Mail", 33, 60, false, CaptionCommuncation + ": " + CaptionEmail, true));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Email, DataFT.Text, "Bemerkung (E-Mail)", 34, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionEmail, false));
            specification.Add(CreateFieldSpecification(DatevFS.Internet, DataFT.Text, "Internet", 35, 60, false, CaptionCommuncation + ": " + CaptionWebSite, true));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Internet, DataFT.Text, "Bemerkung (Internet)", 36, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionWebSite, false));
            specification.Add(CreateFieldSpecification(DatevFS.Fax, DataFT.Text, "Fax", 37, 60, false, CaptionCommuncation + ": " + CaptionFax, true));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Fax, DataFT.Text, "Bemerkung (Fax)", 38, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionFax, false));
            specification.Add(CreateFieldSpecification(DatevFS.Sonstige_Kontakte, DataFT.Text, "Sonstige", 39, 60, false, CaptionCommuncation + ": " + CaptionMiscellaneous, false));
            specification.Add(CreateFieldSpecification(DatevFS.Bemerkung_Sonstige_Kontakte, DataFT.Text, "Bemerkung (Sonstige)", 40, 40, false, CaptionCommuncation + ":  " + CaptionNotice + " " + CaptionMiscellaneous, false));
            for (byte bankContact = 1; bankContact <= 5; bankContact++)
            {
                // Each bank contact takes exactly eleven consecutive columns. Contact 1 spans 41
                // to 51, contact 2 starts at 52, and contact 5 spans 85 to 95. That is why the
                // single "Leerfeld" after the loop is placed at 96.
                byte offset = (byte)(41 + (11 * (bankContact - 1)));
                AddBankContactSpecifications(specification, bankContact, offset);
            }
            // This three-character empty column is separate from the one-character empty column
            // inside each bank contact. It sits right after the first bank block ends at 95.
            specification.Add(CreateFieldSpecification(DatevFS.Leerfeld, DataFT.Text, "Leerfeld", 96, 3, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Briefanrede, DataFT.Text, "Briefanrede", 97, 100, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Grussformel, DataFT.Text, "Grußformel", 98, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Kundennummer, DataFT.Text, "Kundennummer", 99, 15, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Steuernummer, DataFT.Text, "Steuernummer", 100, 20, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Sprache, DataFT.Number, "Sprache", 101, 2, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Ansprechpartner, DataFT.Text, "Ansprechpartner", 102, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Vertreter, DataFT.Text, "Vertreter", 103, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.Sachbearbeiter, DataFT.Text, "Sachbearbeiter", 104, 40, false, null, true));
            specification.Add(CreateFieldSpecification(DatevFS.DiverseKonto, DataFT.Number, "Diverse-Konto", 105, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Ausgabeziel, DataFT.Number, "Ausgabeziel", 106, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Waehrungssteuerung, DataFT.Text, "Währungssteuerung", 107, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Kreditlimit_Debitor, DataFT.Currency, "Kreditlimit (Debitor)", 108, 16, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Zahlungsbedingung, DataFT.Number, "Zahlungsbedingung", 109, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Faelligkeit_In_Tagen_Debitor, DataFT.Number, "Fälligkeit in Tagen (Debitor)", 110, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Skonto_In_Prozent_Debitor, DataFT.Number, "Skonto in Prozent (Debitor)", 111, 5, false, null, false));
            // Each call adds two columns, the target in days at offset and the discount at offset
            // + 1. Terms 1 and 2 fill 112 to 115. Position 116 holds the gross target 3 instead of
            // a pair, so terms 4 and 5 start at 117 and 119, and "Mahnung" follows at 121.
            AddTermOfPaymentsCreditorSpecifications(specification, 1, 112);
            AddTermOfPaymentsCreditorSpecifications(specification, 2, 114);
            // This single column sits between creditor terms 2 and 4. There is no call for term 3,
            // so the pair helper must not be used for number 3 without moving later columns.
            specification.Add(CreateFieldSpecification(DatevFS.Kreditoren_Ziel_3_Brutto, DataFT.Number, "Kreditoren-Ziel 3 Brutto", 116, 3, false, null, false));
            AddTermOfPaymentsCreditorSpecifications(specification, 4, 117);
            AddTermOfPaymentsCreditorSpecifications(specification, 5, 119);
            specification.Add(CreateFieldSpecification(DatevFS.Mahnung, DataFT.Number, "Mahnung", 121, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Kontoauszug, DataFT.Number, "Kontoauszug", 122, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahntext, DataFT.Number, "Mahntext 1", 123, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahntext, DataFT.Number, "Mahntext 2", 124, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahntext, DataFT.Number, "Mahntext 3", 125, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Kontoauszugstext, DataFT.Number, "Kontoauszugstext", 126, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahnlimit_Betrag, DataFT.Number, "Mahnlimit Betrag", 127, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahnlimit_Prozent, DataFT.Number, "Mahnlimit %", 128, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Zinsberechnung, DataFT.Number, "Zinsberechnung", 129, 1, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahnzins_1, DataFT.Number, "Mahnzinssatz 1", 130, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahnzins_1, DataFT.Number, "Mahnzinssatz 2", 131, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Mahnzins_1, DataFT.Number, "Mahnzinssatz 3", 132, 5, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Lastschrift, DataFT.Text, "Lastschrift", 133, 1, false, CaptionTagDirectDebit, true));
            specification.Add(CreateFieldSpecification(DatevFS.Verfahren, DataFT.Text, "Verfahren", 134, 1, false, CaptionDirectDebitType, true));
            specification.Add(CreateFieldSpecification(DatevFS.Mandantenbank, DataFT.Number, "Mandantenbank", 135, 4, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Zahlungstraeger, DataFT.Text, "Zahlungsträger", 136, 1, false, null, false));
            // The fifteen individual fields occupy columns 137 to 151. The invoice-address
            // salutation after the loop is placed at 152.
            byte position = 137;
            for (byte i = 1; i <= 15; i++)
            {
                specification.Add(CreateFieldSpecification(DatevFS.AdditionalInformationValue, DataFT.Text, "Indiv. Feld " + i, position++, 40, false, null, false));
            }
            // The invoice address block from 152 to 164 repeats the address fields, marked by the
            // "Rechnungsadresse" suffix in the names. None of these columns are used by the
            // export.
            specification.Add(CreateFieldSpecification(DatevFS.Anrede_Abweichend, DataFT.Text, "Abweichende Anrede Rechnungsadresse", 152, 30, false, (CaptionDifferentSalutation + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.Adressart, DataFT.Text, "Adressart Rechnungsadresse", 153, 3, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Strasse, DataFT.Text, "Straße Rechnungsadresse", 154, 36, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Postfach, DataFT.Text, "Postfach Rechnungsadresse", 155, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Postleitzahl, DataFT.Text, "Postleitzahl Rechnungsadresse", 156, 10, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Ort, DataFT.Text, "Ort Rechnungsadresse", 157, 30, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Land, DataFT.Text, "Land Rechnungsadresse", 158, 2, false, (CaptionTagEuCountry + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.Versandzusatz, DataFT.Text, "Versandzusatz Rechnungsadresse", 159, 50, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Adresszusatz, DataFT.Text, "Adresszusatz Rechnungsadresse", 160, 36, false, null, false));
            // The two invoice-address delivery labels take columns 161 and 162, between
            // "Adresszusatz Rechnungsadresse" at 160 and the validity dates at 163.
            AddSpecifikationDifferentDeliveryLabelInvoiceAddress(1, 161, specification);
            AddSpecifikationDifferentDeliveryLabelInvoiceAddress(2, 162, specification);
            specification.Add(CreateFieldSpecification(DatevFS.AdresseGueltigVon, DataFT.Date, "Adresse Gültig von Rechnungsadresse", 163, 8, false, (CaptionAddressValidFrom + " " + CaptionInvoiceAddress), false));
            specification.Add(CreateFieldSpecification(DatevFS.AdresseGueltigBis, DataFT.Date, "Adresse Gültig bis Rechnungsadresse", 164, 8, false, (CaptionAddressValidTo + " " + CaptionInvoiceAddress), false));
            for (byte bankContact = 1; bankContact <= 5; bankContact++)
            {
                // The second block of bank contacts uses the same eleven-column stride, starting
                // at 165. Contact numbers 6 to 10 span 165 to 175 for the first and 209 to 219 for
                // the last. The column after the loop, "Nummer Fremdsystem", is placed at 220.
                byte offset = (byte)(165 + (11 * (bankContact - 1)));
                // Labels continue from the first loop, so captions and names read 6 to 10 rather
                // than 1 to 5 again.
                AddBankContactSpecifications(specification, (byte)(5 + bankContact), offset);
            }
            specification.Add(CreateFieldSpecification(DatevFS.NummerFremdsystem, DataFT.Text, "Nummer Fremdsystem", 220, 15, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Insolvent, DataFT.Number, "Insolvent", 221, 1, false, null, false));
            for (byte i = 1; i <= 10; i++)
            {
                // The ten mandate references occupy columns 222 to 231, one per index.
                // "Verknüpftes OPOS-Konto" follows at 232.
                AddSepaMandateReference(specification, (byte)(221 + i), i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.VerknuepftesOpos, DataFT.Number, "Verknüpftes OPOS-Konto", 232, 9, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.MahnsperreBis, DataFT.Date, "Mahnsperre bis", 233, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.LastschriftsperreBis, DataFT.Date, "Lastschriftsperre bis", 234, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.ZahlsperreBis, DataFT.Date, "Zahlsperre bis", 235, 8, false, null, false));
            specification.Add(CreateFieldSpecification(DatevFS.Gebuehrenberechnung, DataFT.Number, "Gebührenberechnung", 236, 1, false, null, false));
            for (byte i = 1; i <= 3; i++)
            {
                // The three reminder fees occupy columns 237 to 239, directly after
                // "Gebührenberechnung" at 236. "Pauschalenberechnung" at 240 follows them.
                AddReminderFee(specification, (byte)(236 + i), i);
            }
            specification.Add(CreateFieldSpecification(DatevFS.Pauschalenberechnung, DataFT.Number, "Pauschalenberechnung", 240, 1, false, null, false));
            for (byte i = 1; i <= 3; i++)
            {
                // The three delay flat rates occupy columns 241 to 243, directly after
                // "Pauschalenberechnung" at 240.
                AddDelayFlatRate(specification, (byte)(240 + i), i);
            }
            _specifications[FormatType.FormatSpecificationPersonalAccounts] = specification;
        }

        /// <summary>
        /// This walks the supported format types and builds any that are missing. It relies on
        /// GetFormatSpecification adding each one to the cache.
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
