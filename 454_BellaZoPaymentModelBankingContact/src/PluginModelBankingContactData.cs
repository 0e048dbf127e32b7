using BellaZo.MelnoFen.Lib;
using BellaZo.Payment.Lib;
using BellaZo.Payment.ModelBankingContact.Properties;
using Subsembly.FinTS;

namespace BellaZo.Payment.ModelBankingContact
{
    /// <summary>
    /// Model of the data versions of the banking contacts (table banking_contact_data): the FinTS
    /// contact as its XML. A version read or stored becomes its contact's current data.
    /// </summary>
    public sealed class PluginModelBankingContactData : PluginModel<BankingContactData>
    {
        public PluginModelBankingContactData()
        {
            Config = Resources.ConfigData;
            AutoLoad = true;
        }

        protected override void AfterInsert(BankingContactData data)
        {
            AddToContact(data);
        }

        protected override void AfterSelect(BankingContactData data)
        {
            AddToContact(data);
        }

        protected override object[] ObjectToInsertParams(BankingContactData data)
        {
            return new object[] { data.BankingContact, data.ToData() };
        }

        protected override BankingContactData RowToObject()
        {
            var finContact = new FinContact();
            finContact.LoadXml(ReadString(2));
            return new BankingContactFinTsData(Read<BankingContactFinTs>(1), finContact);
        }

        private static void AddToContact(BankingContactData data)
        {
            (data.BankingContact as BankingContactFinTs)?.Add(data);
        }
    }
}
