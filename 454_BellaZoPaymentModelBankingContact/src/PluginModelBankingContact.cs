using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ModelBankingContact.Properties;

namespace BellaZo.Payment.ModelBankingContact
{
    /// <summary>
    /// Model of the banking contacts (table banking_contact): the client and the banking type; the
    /// contact's data comes in versions (PluginModelBankingContactData).
    /// </summary>
    public sealed class PluginModelBankingContact : PluginModelDeletable<BankingContactFinTs>
    {
        public PluginModelBankingContact()
        {
            Config = Resources.Config;
            AutoLoad = true;
        }

        protected override object[] ObjectToInsertParams(BankingContactFinTs bankingContact)
        {
            return new object[] { bankingContact.MandatoryClient, BankingType.FinTs };
        }

        protected override BankingContactFinTs RowToObject()
        {
            return new BankingContactFinTs(Read<IMandatoryClient>(1));
        }

        /// <summary>
        /// The contacts are of use only with their data.
        /// </summary>
        protected override void UpdateDependedData()
        {
            Load<BankingContactData>();
        }
    }
}
