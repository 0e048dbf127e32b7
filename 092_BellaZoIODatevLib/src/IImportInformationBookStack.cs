/*
 * Import outcome of a booking row, made up mostly of settable flags. Each flag names one problem
 * found while resolving keys, accounts, currencies, split or percentage accounts, or the resulting
 * accounting circle. Error texts are held in ErrorsAccountingCircleValidation and
 * ErrorsAdditionalAccountInformations.
 */
using System.Collections.Generic;

namespace BellaZo.IO.Datev.Lib
{
    public interface IImportInformationBookStack : IImportInformation
    {
        bool AccountingKeyNotConfigured { get; set; }
        bool AccountingKeySub1NotConfigured { get; set; }
        bool AccountingKeySub2NotConfigured { get; set; }
        bool AccountingKeyNotUnique { get; set; }
        bool AccountingKeySub1NotUnique { get; set; }
        bool AccountingKeySub2NotUnique { get; set; }
        bool DefaultAccountingUnitMismatch { get; set; }
        string ErrorsAccountingCircleValidation { get; set; }
        List<string> ErrorsAdditionalAccountInformations { get; set; }
        /// <summary>
        /// HasImportError is the only read-only member of this interface; every other member has a
        /// setter.
        /// </summary>
        bool HasImportError { get; }
        bool InvalidAccountCostCenter { get; set; }
        bool InvalidAccountCostObject { get; set; }
        bool IsAccountingCircleSuccessfullyValidated { get; set; }
        bool MandateAccountAmbiguous { get; set; }
        bool MissingAccountDifferenceDiscount { get; set; }
        bool MissingFactorToDefaultAccountingUnit { get; set; }
        bool MissingMandateAccount { get; set; }
        bool MissingOpenItemNumber { get; set; }
        bool MissingOrInvalidAccount { get; set; }
        bool MissingOrInvalidAccountContra { get; set; }
        bool MissingSplitAccountByBellaZoSite { get; set; }
        bool MissingSplitAccountPercentageZeroByBellaZoAccount { get; set; }
        bool MissingSplitAccountPercentageZeroByBellaZoAccountContra { get; set; }
        bool NotConfiguredAccountingUnitByBellaZo { get; set; }
        bool NotSupportedTagCurrency { get; set; }
        bool NotSupportedTagCurrencyBase { get; set; }
        bool MissingPercentageAccount { get; set; }
        bool PercentageAccountNotUnique { get; set; }
        bool ResultingAccountingCircleRowsWellFormed { get; set; }
        /// <summary>
        /// This flag can be set here, while IIORowDatevBookStack exposes the same name read-only.
        /// </summary>
        bool SkipImportIsFromPreviousBellaZoExport { get; set; }
        bool UnableToTranslateDiscountBookingRow { get; set; }
        bool UnKnownAccountingKey { get; set; }
        bool UnKnownAccountingUnit { get; set; }
    }
}
