/*
 * Turns account objects into insert parameters and rebuilds them from result rows, using the same
 * order of client, number, type and identifier. The account number is written as a decimal and
 * read back as an int. After this model's data changes it reloads the dependent account data. Both
 * lookup overloads end in one scan of Select() that returns the first matching account not flagged
 * as deleted, or null.
 */
using BellaZo.Base.Lib;
using BellaZo.IO.Datev.Lib;
using BellaZo.MelnoFen.Lib;
using System;
using System.Linq;

namespace BellaZo.IO.Datev.ModelDatevAccount
{
    //******************************************************************
    public sealed class PluginModelDatevAccount :
            PluginModelDeletable<IDatevAccount>,
            IPluginModelDatevAccount
    {
        //==============================================================
        public PluginModelDatevAccount()
        {
            Namespace = "BellaZo.IO.Datev.Model.DatevAccount";
            Config    = Properties.Resources.Config;
            AutoLoad  = false;
        }
        //--------------------------------------------------------------
        protected override object[] ObjectToInsertParams(IDatevAccount datevAccount)
        {
            // Keep this parameter order in step with the column indexes read in RowToObject, or
            // values land in the wrong columns.
            return new object[]
            {
                datevAccount.MandatoryClient,
                Convert.ToDecimal(datevAccount.AccountNumber.Value),
                datevAccount.AccountType.ToDatabaseStringValue(),
                datevAccount.Identifier
            };
        }
        //--------------------------------------------------------------
        protected override IDatevAccount RowToObject()
        {
            IMandatoryClient  mandatoryClient = Read<IMandatoryClient>( 1); 
            Decimal           number          = ReadDecimal(            2);
            
            // Convert.ToInt32 rounds the stored decimal to the nearest integer and throws
            // OverflowException outside Int32 range, so 4400.0 comes back as account number 4400.
            return new DatevAccount(mandatoryClient, new DatevAccountNumber(Convert.ToInt32(number)), ReadString(3).ToEnumValue(),
                                                                                                                                         ReadString(4));
        }
        //--------------------------------------------------------------
        protected override void UpdateDependedData()
        {
            Load<IDatevAccountData>();
        }
        //--------------------------------------------------------------
        public IDatevAccount LookupAvailable(IDatevAccount account)
        {
            Condition.ArgumentIsNotNull(account, nameof(account), String.Format(Lib.Properties.Resources.ExceptionMessageDatevAccountIsNull, "LookupEnforecNotDeleted"));
            // Only the key parts of the passed account are used, so a deleted account can still
            // find its live counterpart.
            return LookupAvailable(account.AccountNumber, account.AccountType, account.MandatoryClient);
        }
        //--------------------------------------------------------------
        public IDatevAccount LookupAvailable(IDatevAccountNumber accountNumber, DatevAccountType accountType, IMandatoryClient mandatoryClient)
        {
            Condition.ArgumentIsNotNull(accountNumber, nameof(accountNumber), String.Format(Lib.Properties.Resources.ExceptionMessageDatevAccountNumberIsNull, "LookupEnforecNotDeleted"));
            
            // If a deleted and a live entry share number, type and client, the deleted one is
            // skipped and the live one returned.
            return Select().FirstOrDefault(a => a.Equals(accountNumber, accountType, mandatoryClient) && !a.IsDeleted);
        }
    }
}
