using System;
using System.Globalization;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    /// <summary>
    /// The first line of a DATEV file (format "EXTF"/"DTVF", version 700): data category, format
    /// name and version, consultant and client numbers, fiscal-year begin, length of the
    /// impersonal accounts and, for booking stacks, the period, description, booking type,
    /// accounting purpose and currency. Read from an import file (IsImportFromDatev for files made
    /// by DATEV, "DTVF") or written at the top of an export file.
    /// </summary>
    public class DatevHeader : IDatevHeader
    {
        private const string _DTVF = "DTVF";
        private const string _FORMAT_VERSION_HEADER = "700";
        private const string _ACCOUNTING_TYPE_FINANCIAL_ACCOUNTING = "1";
        private const string _DATE_FORMAT = "yyyyMMdd";
        private const int _COUNT_FIELDS = 31;

        private readonly FormatType _formatType;
        private readonly IBaseSettings _baseSettings;
        private readonly string _tag;

        public DatevHeader(FormatType formatType, IBaseSettings baseSettings, string tag)
        {
            Condition.ArgumentIsNotNull(baseSettings, nameof(baseSettings));
            Condition.ArgumentIs(tag, Util.IsValidDatevFileTag, nameof(tag));

            _formatType = formatType;
            _baseSettings = baseSettings;
            _tag = tag;
            AccountingType = _ACCOUNTING_TYPE_FINANCIAL_ACCOUNTING;
            AccoutingPurpose = string.Empty;
            Description = formatType.GetNameDataCategory();
            TagCurrency = string.Empty;
        }

        private string _accountingType;
        private string _accountingPurpose;
        private string _description;

        public string AccountingType { set => _accountingType = value ?? string.Empty; }

        public string AccoutingPurpose { set => _accountingPurpose = value ?? string.Empty; }

        public string Description { set => _description = value ?? string.Empty; }

        public DateTime FiscalYearBegin => _baseSettings.FiscalYearBegin;

        public bool IsImportFromDatev => _tag == _DTVF;

        public int LengthImpersonalAccounts => _baseSettings.LengthImpersonalAccounts;

        public string TagCurrency { get; set; }

        /// <summary>
        /// Only the data categories of the formats: 21 booking stack, 20 account labels, 16
        /// debitors/creditors.
        /// </summary>
        public static bool IsValidTagDataCategory(string tag) => tag == "21" || tag == "20" || tag == "16";

        /// <summary>
        /// The header over the fiscal year of the base settings.
        /// </summary>
        public string GetExportHeaderLine()
        {
            return GetExportHeaderLine(FiscalYearBegin, FiscalYearBegin.AddYears(1).AddDays(-1), TagCurrency, _accountingPurpose);
        }

        public string GetExportHeaderLine(DateTime accountingDateBegin, DateTime accountingDateEnd, string tagCurrency, string accountingPurpose)
        {
            var fields = new string[_COUNT_FIELDS];
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = string.Empty;
            }
            fields[0] = Quote(_tag);
            fields[1] = _FORMAT_VERSION_HEADER;
            fields[2] = _formatType.GetDataCategory();
            fields[3] = Quote(_formatType.GetNameDataCategory());
            fields[4] = _formatType.GetFormatVersion();
            fields[5] = DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            fields[7] = Quote("RE");
            fields[8] = Quote(string.Empty);
            fields[9] = Quote(string.Empty);
            fields[10] = _baseSettings.ConsultantNumber.ToString(CultureInfo.InvariantCulture);
            fields[11] = _baseSettings.DatevMandatoryClientNumber.ToString(CultureInfo.InvariantCulture);
            fields[12] = FiscalYearBegin.ToString(_DATE_FORMAT, CultureInfo.InvariantCulture);
            fields[13] = LengthImpersonalAccounts.ToString(CultureInfo.InvariantCulture);
            if (_formatType.IsCorrespondingDatevHeaderBookStack())
            {
                fields[14] = accountingDateBegin.ToString(_DATE_FORMAT, CultureInfo.InvariantCulture);
                fields[15] = accountingDateEnd.ToString(_DATE_FORMAT, CultureInfo.InvariantCulture);
                fields[16] = Quote(_description);
                fields[17] = Quote(string.Empty);
                fields[18] = _accountingType;
                fields[19] = accountingPurpose ?? string.Empty;
                fields[20] = "0";
                fields[21] = Quote(tagCurrency ?? string.Empty);
            }
            return string.Join(";", fields);
        }

        private static string Quote(string value) => "\"" + value + "\"";
    }
}
