/*
 * Parses a semicolon-separated DATEV header row into a DatevHeader. The constructor splits the row
 * once. Translate then reads fields at fixed zero-based positions and returns null when the file
 * tag or data category is invalid. Consultant number, client number, fiscal year and
 * impersonal-account length fall back to the configured settings when they are missing or invalid,
 * and the result carries freshly built BaseSettings. The static helpers split a raw row themselves
 * for quick checks of format type, data description, accounting purpose and file tag. Instance
 * field reads trim spaces and double quotes and yield an empty string beyond the row's end.
 */
using System;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.IO.Datev.Lib
{
    public class TranslatorHeaderRow
    {
        public TranslatorHeaderRow(string row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));
            // Rejects rows consisting only of whitespace, not just null.
            Condition.ArgumentIs(row, r => r.Trim().Length > 0, nameof(row), "string.IsNullOrWhiteSpace(row)");
            // Splitting ignores quotes, so every ';' starts a new field and fixes the positions
            // used below.
            _items = row.Split(";".ToCharArray());
        }

        public DatevHeader Translate(IBaseSettings configuredSettings)
        {
            string tagDatevFile = GetAtPositionAsString(_POSITION_DATEV_FILE_TAG);
            if (!Util.IsValidDatevFileTag(tagDatevFile))
            {
                return null;
            }
            string tagDataCategory = GetAtPositionAsString(_POSITION_DATA_CATEGORY);
            if (!DatevHeader.IsValidTagDataCategory(tagDataCategory))
            {
                return null;
            }
            // TranslateFormatType accepts only "21", "20" and "16" and throws ArgumentException
            // for any other tag that passes the category check.
            FormatType formatType = TranslateFormatType(tagDataCategory);
            // A missing or unparseable field reads as 0 and then goes through validation like any
            // other value.
            int numberConsultant = GetAtPositionAsInt(_POSITION_CONSULTANT_NUMBER);
            if (!BaseSettingsData.ValidateConsultantNumber(numberConsultant))
            {
                numberConsultant = configuredSettings.ConsultantNumber;
            }
            int numberMandatoryClient = GetAtPositionAsInt(_POSITION_MANDATORY_CLIENT_NUMBER);
            if (!BaseSettingsData.ValidateMandatoryClientNumber(numberMandatoryClient))
            {
                numberMandatoryClient = configuredSettings.DatevMandatoryClientNumber;
            }
            // The fallback chain is: fiscal-year field, then post-date field, then the configured
            // FiscalYearBegin. DateTime.MinValue marks "not readable".
            DateTime dateFiscalYear = GetAtPositionAsDate(_POSITION_FISCAL_YEAR);
            if (dateFiscalYear == DateTime.MinValue)
            {
                dateFiscalYear = GetAtPositionAsDate(_POSITION_POST_DATE);
                if (dateFiscalYear == DateTime.MinValue)
                {
                    dateFiscalYear = configuredSettings.FiscalYearBegin;
                }
            }
            int lengthImpersonalAccount = GetAtPositionAsInt(_POSITION_LENGTH_IMPERSONAL_ACCOUNTS);
            if (!BaseSettingsData.ValidateLengthImpersonalAccounts(lengthImpersonalAccount))
            {
                lengthImpersonalAccount = configuredSettings.LengthImpersonalAccounts;
            }
            string accountingPurpose = GetAtPositionAsString(_POSITION_ACCOUNTING_PURPOSE);
            string tagCurrency = GetAtPositionAsString(POSITION_TAG_CURRENCY);
            // A new BaseSettings is built for each call from the configured client, so the
            // configured settings object itself is never added to.
            BaseSettings baseSettings = new BaseSettings(configuredSettings.BellaZoMandatoryClient);
            BaseSettingsData baseSettingsData = new BaseSettingsData(
                baseSettings,
                numberMandatoryClient,
                numberConsultant,
                dateFiscalYear,
                lengthImpersonalAccount,
                configuredSettings.ProcessBellaZoIdentity,
                configuredSettings.PairNumberAdditionalInformationBellaZoIdentity,
                configuredSettings.ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts);
            baseSettings.Add(baseSettingsData);

            // Accounting purpose and currency tag are copied as trimmed strings without
            // validation.
            return new DatevHeader(formatType, baseSettings, tagDatevFile)
            {
                AccoutingPurpose = accountingPurpose, TagCurrency = tagCurrency
            };
        }

        #region Internals

        /// <summary>
        /// Data-category tags compared against the untrimmed field in GetDatevFormatType; their
        /// values equal those returned by GetDataCategory.
        /// </summary>
        private const string _DTVF                                      = "DTVF";
        private const string _EXTF                                      = "EXTF";
        private const string _FORMAT_VERSION_IMPERSONAL_ACCOUNT         = "20";
        private const string _FORMAT_VERSION_PERSONAL_ACCOUNT           = "16";
        private const string _FORMAT_VERSION_BOOK_STACK                 = "21";

        /// <summary>
        /// Zero-based indices into the fields produced by splitting on ';'.
        /// </summary>
        private const int    _POSITION_DATEV_FILE_TAG                   = 0;
        private const int    _POSITION_DATA_CATEGORY                    = 2;
        private const int    _POSITION_CONSULTANT_NUMBER                = 10;
        private const int    _POSITION_MANDATORY_CLIENT_NUMBER          = 11;
        private const int    _POSITION_FISCAL_YEAR                      = 12;
        private const int    _POSITION_LENGTH_IMPERSONAL_ACCOUNTS       = 13;
        private const int    _POSITION_POST_DATE                        = 14;
        private const int    _POSITION_DATA_DESCRIPTION                 = 16;
        private const int    _POSITION_ACCOUNTING_PURPOSE               = 19;
        private const int    POSITION_TAG_CURRENCY                      = 21;

        /// <summary>
        /// The file tag is trimmed for the check, but the returned purpose field is not, so
        /// surrounding quotes or spaces are kept. The file tag is checked before the length, and an
        /// invalid tag gives an empty string.
        /// </summary>
        public static string GetDatevAccountingPurpose(string row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));
            var items = row.Split(';');
            string tagDatevFile = items[_POSITION_DATEV_FILE_TAG].Trim(' ', '"');
            if (!Util.IsValidDatevFileTag(tagDatevFile))
            {
                return string.Empty;
            }
            if (items.Length < _POSITION_ACCOUNTING_PURPOSE + 1)
            {
                return string.Empty;
            }
            return items[_POSITION_ACCOUNTING_PURPOSE];
        }

        /// <summary>
        /// No file-tag check here; the field is returned untrimmed, or empty when the row has 16 or
        /// fewer fields.
        /// </summary>
        public static string GetDataDescription(string row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));
            var items = row.Split(';');
            if (items.Length < _POSITION_DATA_DESCRIPTION + 1)
            {
                return string.Empty;
            }
            return items[_POSITION_DATA_DESCRIPTION];
        }

        /// <summary>
        /// The comparison is exact on the untrimmed field, so a quoted or padded category such as
        /// "\"21\"" yields UnKnown. Balances is never returned, because it shares "21" with
        /// BookStack.
        /// </summary>
        public static FormatType GetDatevFormatType(string row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));
            var items = row.Split(';');
            if (items.Length < _POSITION_DATA_CATEGORY + 1)
            {
                return FormatType.UnKnown;
            }
            switch (items[_POSITION_DATA_CATEGORY])
            {
                case _FORMAT_VERSION_PERSONAL_ACCOUNT:
                    return FormatType.PersonalAccounts;
                case _FORMAT_VERSION_IMPERSONAL_ACCOUNT:
                    return FormatType.ImpersonalAccounts;
                case _FORMAT_VERSION_BOOK_STACK:
                    return FormatType.BookStack;
            }
            return FormatType.UnKnown;
        }

        private static FormatType TranslateFormatType(string tagFormatType)
        {
            if (tagFormatType == "21")
            {
                return FormatType.BookStack;
            }

            if (tagFormatType == "20")
            {
                return FormatType.ImpersonalAccounts;
            }

            if (tagFormatType == "16")
            {
                return FormatType.PersonalAccounts;
            }

            throw new ArgumentException("tagFormatType");
        }

        /// <summary>
        /// Accepts DTVF or EXTF, bare or wrapped in double quotes. Surrounding spaces are not
        /// trimmed, so a padded tag fails.
        /// </summary>
        public static bool ValidateDatevFormatTag(string row)
        {
            Condition.ArgumentIsNotNull(row, nameof(row));
            var items = row.Split(';');
            string datevFormatTag = items[0];

            // Adding a char to a string concatenates, so '"' + _DTVF + '"' is the quoted tag text.
            return datevFormatTag == '"' + _DTVF + '"' 
                || datevFormatTag == '"' + _EXTF + '"' 
                || datevFormatTag == _DTVF 
                || datevFormatTag == _EXTF;
        }

        /// <summary>
        /// Reads the first eight characters as four digits of year, two of month and two of day,
        /// ignoring any further characters. Short or non-numeric input gives DateTime.MinValue.
        /// Digits forming an impossible date, such as month 13, make the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private DateTime GetAtPositionAsDate(int position)
        {
            string s = GetAtPositionAsString(position);
            if (s.Length < 8)
            {
                return DateTime.MinValue;
            }
            if (!int.TryParse(s.Substring(0, 4), out int year))
            {
                return DateTime.MinValue; 
            }
            if (!int.TryParse(s.Substring(4, 2), out int month))
            {
                return DateTime.MinValue;
            }
            if (!int.TryParse(s.Substring(6, 2), out int day))
            {
                return DateTime.MinValue;
            }
            return new DateTime(year, month, day);
        }

        private int GetAtPositionAsInt(int position)
        {
            string s = GetAtPositionAsString(position);
            // 0 stands for missing or non-numeric, so it must fail the validators for the
            // configured fallback to apply.
            return int.TryParse(s, out int retValue) ? retValue : 0;
        }

        private string GetAtPositionAsString(int position)
        {
            // Positions beyond the row end read as empty instead of throwing, so short rows fall
            // through to the fallbacks.
            if (_items.Length < position + 1)
            {
                return string.Empty;
            }
            return _items[position].Trim(' ', '"');
        }

        private readonly string[] _items;
        #endregion
    }
}
