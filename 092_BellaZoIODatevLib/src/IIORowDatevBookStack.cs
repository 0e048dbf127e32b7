/*
 * Import row for one booking. Its core values (accounts, side, document date and accounting keys)
 * are read-only here and are supplied together through SetRequired. An AccountingCircle, a
 * validation flag and error text are supplied together through Set. Many Has and Is properties
 * report whether an optional value, such as a cost center, a discount or an open item number, is
 * present. The GetBellaZo methods return the row's IMainAccount and IInternalAccount values.
 */
using BellaZo.Base.Lib;
using System;
using System.Collections.Generic;


namespace BellaZo.IO.Datev.Lib
{
    public interface IIORowDatevBookStack : IIORowDatev
    {
        IDatevAccount Account { get; }
        IDatevAccount AccountContra { get; }
        IDatevAccount AccountCostCenter { get; }
        IDatevAccount AccountCostObject { get; }
        AccountingCircle AccountingCircleForBellaZoId { get; }
        DateTime AccountingDate { get; }
        Guid AccountingGuid { get; set; }
        string AccountingKey { get; }
        string AccountingKeyTransmitted { get; }
        AccountingSide AccountingSide { get; }
        IEnumerable<IDatevAccount> AdditionalInternalAccounts { get; }
        IEnumerable<IDatevAccount> AllInternalAccounts { get; }
        decimal Amount { get; }
        decimal AmountBase { get; set; }
        /// <summary>
        /// Marked Obsolete, so any reference to it raises a warning when building.
        /// </summary>
        [Obsolete]
        bool AreAccountingSideAndAmountByImportInverted { get; }
        bool AreMainAccountsAssigned { get; }
        IAccountingKey AssignedAccountingKey { get; set; }
        IAccountingKey AssignedAccountingKeySub1 { get; set; }
        IAccountingKey AssignedAccountingKeySub2 { get; set; }
        bool BillingDataFromCareApplication { get; }
        string BookingText { get; set; }
        bool CanImportFinal { get; }
        decimal Discount { get; set; }
        DateTime DocumentDate { get; }
        string DocumentNumber { get; set; }
        string DocumentNumber2 { get; set; }
        decimal ExchangeRate { get; set; }
        string ExplicitOpenItemNumber { get; set; }
        decimal FactorToDefaultAccountingUnit { get; }
        IImportInformationBookStack FullImportInformation { get; }
        /// <summary>
        /// HasAccountingCircle and IsAccountingCircleSuccessfullyValidated are read-only. Set is
        /// the only member here that takes both an AccountingCircle and a validation result.
        /// </summary>
        bool HasAccountingCircle { get; }
        bool HasAccountingGuid { get; }
        bool HasAccountingKey { get; }
        bool HasAnyBellaZoInternalAccount { get; }
        bool HasAutomaticAccount { get; }
        bool HasCostCenter { get; }
        bool HasCostObject { get; }
        bool HasDiscount { get; }
        bool HasDocumentNumber { get; }
        bool HasFactorToDefaultAccountingUnit { get; }
        bool HasMandateAccount { get; }
        bool HasMandateReferenceId { get; }
        bool HasOpenItemNumber { get; }
        bool HasBellaZoIdentity { get; }
        bool HasServiceDate { get; }
        bool HasTagCurrency { get; }
        bool HasTagCurrencyBase { get; }
        bool IsAccountingCircleSuccessfullyValidated { get; }
        bool IsAccoutingSideAssigned { get; }
        bool IsAmountSalesAssigned { get; }
        bool IsDocumentDateAssigned { get; }
        bool IsGeneralReversalAffair { get; }
        bool IsOpeningBalance { get; set; }
        bool IsOpenItemLock { get; }
        /// <summary>
        /// MandateAccount has no setter here. SetMandateAccount supplies it, and HasMandateAccount
        /// is the read-only companion.
        /// </summary>
        IInternalAccount MandateAccount { get; }
        string MandateReferenceId { get; set; }
        string OpenItemNumber { get; }
        int BellaZoIdentity { get; }
        DateTime ServiceDate { get; set; }
        bool SkipImportIsFromPreviousBellaZoExport { get; }
        string TagCurrency { get; }
        string TagCurrencyBase { get; set; }
        string TagGerneralReversalAffair { get; }

        string AccountingSideToStringLong();
        AccountingCircle GetAccountingCircle();
        IInternalAccount GetBellaZoAccountCostCenter();
        IInternalAccount GetBellaZoAccountCostObject();
        IEnumerable<IInternalAccount> GetBellaZoInternalAccounts();
        IMainAccount GetBellaZoMainAccount();
        IMainAccount GetBellaZoMainAccountBySide(AccountingSide accountingSide);
        IMainAccount GetBellaZoMainAccountContra();
        /// <summary>
        /// Neither inversion method takes arguments, so each one works on the row's own side and
        /// amounts.
        /// </summary>
        void ResetAccountingSideAndAmountInversion();
        void Set(AccountingCircle accountingCircle, bool validationSuccesful, string errors);
        void SetAccountingCircleForBellaZoIdentity(AccountingCircle accountingCircle);
        void SetMandateAccount(IInternalAccount account);
        /// <summary>
        /// This method supplies, in one call, the values behind the read-only Account,
        /// AccountContra, AccountingSide, DocumentDate, AccountingKey, AccountingKeyTransmitted and
        /// TagGerneralReversalAffair.
        /// </summary>
        void SetRequired(IDatevAccount account, IDatevAccount accountContra, decimal amountSales, AccountingSide accountingSide, DateTime documentDate, string accountingKey, string accountingKeyTransmitted, string tagGeneralReversal);
        void SwitchAccountingSideInverseAmounts();
        /// <summary>
        /// Takes an IAccountingUnit named default and returns a string. TagCurrency is read-only,
        /// while TagCurrencyBase can be set.
        /// </summary>
        string TagCurrencyToAbbreviation(IAccountingUnit @default);
        string ToStringTranslated();
    }
}
