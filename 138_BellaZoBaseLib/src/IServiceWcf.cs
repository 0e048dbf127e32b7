/*
 * Declares a WCF service contract for querying accounting units, accounts, client and account
 * names and flags, and decimal amounts taken over dates. Every member is an operation contract, so
 * each call is a separate remote request that carries only its own arguments.
 */
using System;
using System.ServiceModel;

namespace BellaZo.Base.Lib
{
    /// <summary>
    /// ServiceContract exposes the interface to WCF, and only members marked OperationContract
    /// become callable by clients.
    /// </summary>
    [ServiceContract]
    public interface IServiceWcf
    {

        [OperationContract]
        Int32 GetNumberOfAccountingUnits(String prefixNumber);

        /// <summary>
        /// Takes the same client, account-type list, prefix and category arguments as GetAccounts,
        /// so a caller can learn the total size of that list.
        /// </summary>
        [OperationContract]
        Int32 GetNumberOfAccounts(String mandatoryClientNumber, String[] accountTypeNumbers, String prefixAccountNumber, String accountCategory);

        /// <summary>
        /// Returns six-field tuples rather than a named data type, so clients read the fields by
        /// position (Item1 to Item6).
        /// </summary>
        [OperationContract]
        Tuple<string, string, decimal, string, byte, string>[] GetAccountingUnits(String prefixNumber);

        [OperationContract]
        String GetAccountDescription(String mandatoryClientNumber, String accountTypeNumber, String accountNumber);

        [OperationContract]
        String GetAccountName(String mandatoryClientNumber, String accountTypeNumber, String accountNumber);

        [OperationContract]
        String GetAccountTypeName(String mandatoryClientNumber, String accountTypeNumber);

        /// <summary>
        /// Returns a jagged array rather than a rectangular one because WCF's data contract
        /// serializer does not support multidimensional arrays. ArrayExtension.ToJagged and
        /// ToMultiD convert between the two forms. The skip and max counts come after the filters
        /// that GetNumberOfAccounts also takes.
        /// </summary>
        [OperationContract]
        string[][] GetAccounts(String mandatoryClientNumber, String[] accountTypeNumbers, String prefixAccountNumber, Int32 skip, Int32 max, String accountCategory);

        /// <summary>
        /// GetAmount takes only an end date, while the other amount operations below take both
        /// begin and end. All of them share the assessment, client, account type, account list,
        /// accounting unit, quantified and includeDynamic arguments.
        /// </summary>
        [OperationContract]
        Decimal GetAmount(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetCreditForward(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetCreditPostBalance(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetCreditProgression(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        /// <summary>
        /// Names two account type and number pairs plus a separate filter type and filter account
        /// list, instead of the single type and account list the other amount operations take.
        /// </summary>
        [OperationContract]
        Decimal GetCrossAmount(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber1, String accountNumber1, String accountTypeNumber2, String accountNumber2, String filterAccountTypeNumber, String[] filterAccountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetDebitForward(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetDebitPostBalance(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetDebitProgression(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);

        [OperationContract]
        Decimal GetForward(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);

        [OperationContract]
        Boolean GetIsAsset(String mandatoryClientNumber, String accountTypeNumber, String accountNumber);

        [OperationContract]
        Boolean GetIsNominal(String mandatoryClientNumber, String accountTypeNumber, String accountNumber);

        [OperationContract]
        String GetMandatoryClientName(String mandatoryClientNumber);

        [OperationContract]
        Decimal GetPostBalance(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);

        [OperationContract]
        Decimal GetPreBalance(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);
    
        [OperationContract]
        Decimal GetProgression(String assessmentNumber, String mandatoryClientNumber, String accountTypeNumber, String[] accountNumbers, String accountingUnitNumber, Boolean quantified, DateTime begin, DateTime end, Boolean includeDynamic);

        /// <summary>
        /// Takes no arguments, so its answer cannot depend on any request data.
        /// </summary>
        [OperationContract]
        Boolean IsAllowed();
    }
}
