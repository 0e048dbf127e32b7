/*
 * Holds one immutable set of DATEV base settings tied to its owning IBaseSettings. The constructor
 * checks the owner for null and validates the client number, consultant number, impersonal account
 * length and identity pair number before storing anything. As a result, an instance only exists
 * with values inside those ranges. The public static validators let callers check input before
 * constructing.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib.Properties;
using BellaZo.MelnoFen.Lib;
using System;

namespace BellaZo.IO.Datev.Lib
{
    public class BaseSettingsData : UserCreatedObject, IBaseSettingsData
    {
        public BaseSettingsData(IBaseSettings baseSettings, int datevMandatoryClientNumber, int consultantNumber, DateTime fiscalYearBegin, int lengthImpersonalAccounts, bool processBellaZoIdentity, string pairNumberAdditionalInformationBellaZoIdentity, bool exportExcludeAccountingCirclesEqualsIgnoreInternalAccounts)
        {
            if(baseSettings == null)  
            {
                throw new ArgumentNullException("baseSettings");
            }
            // Each check throws ArgumentException naming the failing parameter. When several
            // values are bad, the order of the checks decides which error is reported.
            if (!ValidateMandatoryClientNumber(datevMandatoryClientNumber))
            {
                throw new ArgumentException(string.Format(Resources.ExceptionMessageInvalidMandatoryClientNumber, nameof(DatevHeader)), nameof(datevMandatoryClientNumber));
            }
            if (!ValidateConsultantNumber(consultantNumber))
            {
                throw new ArgumentException(string.Format(Resources.ExceptionMessageInvalidConsultantNumber, nameof(DatevHeader)), nameof(consultantNumber));
            }
            if (!ValidateLengthImpersonalAccounts(lengthImpersonalAccounts))
            {
                throw new ArgumentException(string.Format(Resources.ExceptionMessageInvalidLengthImpersonalAccounts, nameof(DatevHeader)), nameof(lengthImpersonalAccounts));
            }
            if (!ValidatepairNumberAdditionalInformationBellaZoIdentity(pairNumberAdditionalInformationBellaZoIdentity))
            {
                throw new ArgumentException(string.Format(Resources.ExceptionMessageInvalidLengthImpersonalAccounts, nameof(DatevHeader), Resources.CaptionBellaZoIdentity), nameof(pairNumberAdditionalInformationBellaZoIdentity));
            }
            BaseSettings = baseSettings;
            DatevMandatoryClientNumber = datevMandatoryClientNumber;
            ConsultantNumber = consultantNumber;
            FiscalYearBegin = fiscalYearBegin;
            LengthImpersonalAccounts = lengthImpersonalAccounts;
            PairNumberAdditionalInformationBellaZoIdentity = pairNumberAdditionalInformationBellaZoIdentity;
            ProcessBellaZoIdentity = processBellaZoIdentity;
            // The constructor's exportExcludeAccountingCirclesEqualsIgnoreInternalAccounts
            // argument is stored in this differently named property.
            ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts = exportExcludeAccountingCirclesEqualsIgnoreInternalAccounts;
        }

        public IBaseSettings BaseSettings { get; private set; }

        public int ConsultantNumber { get; private set; }

        public int DatevMandatoryClientNumber { get; private set; }

        public bool ExportExcludeAccountingCirclesPairEqualsSkipInternalAccounts { get; private set; }

        public DateTime FiscalYearBegin { get; private set; }

        public int LengthImpersonalAccounts { get; private set; }

        public string PairNumberAdditionalInformationBellaZoIdentity { get; private set; }

        public bool ProcessBellaZoIdentity { get; private set; }

        /// <summary>
        /// Inclusive bounds: 1000 and 9999999 pass, while 999 and 10000000 fail.
        /// </summary>
        public static bool ValidateConsultantNumber(int value) //4, 5, 6 oder 7 Stellen
        {
            return value >= 1000 && value <= 9999999;
        }

        /// <summary>
        /// Inclusive: 4 and 8 pass, while 3 and 9 fail.
        /// </summary>
        public static bool ValidateLengthImpersonalAccounts(int value) //4 bis 8
        {
            return value >= 4 && value <= 8;
        }

        /// <summary>
        /// Inclusive: 1 and 99999 pass, while 0 and negative numbers fail.
        /// </summary>
        public static bool ValidateMandatoryClientNumber(int value) //1 bis 99999
        {
            return value >= 1 && value <= 99999;
        }

        /// <summary>
        /// Uses int.TryParse with its default integer style, so null, empty or non-numeric text
        /// fails, while surrounding whitespace or a leading sign is tolerated. The parsed value
        /// must lie in 1 to 20: "7" passes and "21" fails.
        /// </summary>
        private static bool ValidatepairNumberAdditionalInformationBellaZoIdentity(string pairNumberAdditionalInformationBellaZoIdentity) 
        {
            if(!int.TryParse(pairNumberAdditionalInformationBellaZoIdentity, out int index))
            {
                return false;
            }
            return index >= 1 && index <= 20;
        }
    }
}
