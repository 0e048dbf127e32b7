/*
 * Converts banking accounts to and from database rows and, after loading, points FinTS accounts at
 * the current user's profile contact. ObjectToInsertParams writes six values that RowToObject
 * reads back from columns 1 to 6 in the same order. UpdateDependedData works on the loaded,
 * non-deleted accounts in BaseDictionary.
 */
namespace BellaZo.Payment.ModelBankingAccount
{
    using System;
    using System.Linq;

    using BellaZo.Base.Lib;
    using BellaZo.Connectors.Lib;
    using BellaZo.Payment.Lib;
    using BellaZo.MelnoFen.Lib;

    public sealed class PluginModelBankingAccount
    : PluginModelDeletable<BankingAccount>
    {
        public PluginModelBankingAccount()
        {
            this.Config = Properties.Resources.Config;
        }

        protected override object[] ObjectToInsertParams(BankingAccount bankingAccount)
        {
            // Any account that is not a BankingAccountDta is stored as FinTs.
            BankingType bankingType = bankingAccount is BankingAccountDta ? BankingType.Dta : BankingType.FinTs;
            string booking = bankingAccount.PersistentBooking ? "persistent" : "dynamic";

            // The order here must match the column indices read in RowToObject.
            return new object[] { bankingType, bankingAccount.Account, booking, bankingAccount.IsDefault, bankingAccount.Contact, bankingAccount.ToData() };
        }

        protected override BankingAccount RowToObject()
        {
            BankingType bankingType = this.ReadEnum<BankingType>(1);
            // Any stored value other than "persistent", including the "dynamic" written on insert,
            // reads back as non-persistent booking.
            bool booking = this.ReadString(3) == "persistent";
            BankingAccount result = bankingType.Create(
                this.Read<IMainAccount>(2),
                booking,
                this.ReadBool(4),
                this.Read<IBankingContact>(5),
                this.ReadString(6));

            // A null result means the stored type has no factory, so loading fails with the type
            // name.
            if (result.IsNotNull())
            {
                return result;
            }

            throw new NotImplementedException(bankingType.ToString());
        }

        protected override void UpdateDependedData()
        {
            BankingContactFinTs[] profileContacts = this.PluginModelFacade
                .GetAvailable<IBankingContact>()
                .OfType<BankingContactFinTs>()
                .Where(bc => bc.Name.Contains("[Profil "))
                .ToArray();

            BankingAccountFinTs[] bankAccounts = this.BaseDictionary.Values
                .OfType<BankingAccountFinTs>()
                .Where(ba => !ba.IsDeleted)
                .ToArray();

            for (Int32 i = 0; i < bankAccounts.Length; i++)
            {
                BankingAccountFinTs bankAccount = bankAccounts[i];
                BankingContactFinTs[] applicableProfileContacts = profileContacts
                    .Where(bc => bc.GetSupportedAccounts().Any(finTsBc => bankAccount.AccountNumber == finTsBc.Number))
                    .ToArray();

                // With zero or one matching contact the account keeps its contact; only an
                // ambiguous match is resolved by login.
                if (applicableProfileContacts.AreMultiple())
                {
                    String profile = this.PluginAuth.Current.Login;
                    BankingContactFinTs profileContact = applicableProfileContacts
                        .LastOrDefault(bc => bc.Name.Contains($"[Profil {profile}]"));

                    if (profileContact is { } && bankAccount.Contact != profileContact)
                    {
                        bankAccount.SetIntermediateBankingContact(profileContact);
                    }
                }
            }
        }
    }
}
