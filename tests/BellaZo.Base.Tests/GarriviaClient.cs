using System;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The configuration that the Garrivia import (383) reads from the client with the number 1.
    /// </summary>
    internal static class GarriviaClient
    {
        private static IMainAccount _debtor;

        /// <summary>
        /// The client 1 that the import books for, saved once as the program saves: the debtors
        /// (type 11, with open items) with the customer 10000, the creditor Garrivia 21000866
        /// (type 21), the account 14630 to be cleared up (type 31) and the document type 1.
        /// </summary>
        public static IMainAccount Debtor()
        {
            return _debtor ?? (_debtor = ProgramSteps.Save(() =>
            {
                var facade = Ui.Facade;
                var client = new MandatoryClient();
                facade.Save(client);
                facade.Save(new MandatoryClientData(client, "1", "Garrivia-Kunde", "", new DateTime(2000, 1, 1), new DateTime(2000, 1, 1)));
                var debtor = CreateAccount(facade, client, "11", "10000", true);
                CreateAccount(facade, client, "21", "21000866", false);
                CreateAccount(facade, client, "31", "14630", false);
                var documentType = new DocumentType();
                facade.Save(documentType);
                facade.Save(new DocumentTypeData(documentType, "1", "Rechnung", "", ""));
                ProgramSteps.Get<IPluginServiceCreateOpenItem>().EnsureOpenItemAccountClassUseAmbientTransaction(debtor);
                return debtor;
            }));
        }

        private static MainAccount CreateAccount(IPluginModelFacade facade, MandatoryClient client, string typeNumber, string number, bool openItems)
        {
            var type = client.CreateMainAccountType(false);
            facade.Save(type);
            facade.Save(new AccountTypeData(type, typeNumber, "Art " + typeNumber, ""));
            if (openItems)
            {
                var openItemType = client.CreateOpenItemAccountType(type);
                facade.Save(openItemType);
                facade.Save(new AccountTypeData(openItemType, "", "", ""));
                facade.Save(new AccountTypeRule(type, openItemType));
            }
            var accountClass = new AccountClass(type);
            facade.Save(accountClass);
            facade.Save(new AccountClassData(accountClass, "1", "Klasse", ""));
            var account = new MainAccount(accountClass);
            facade.Save(account);
            facade.Save(new AccountData(account, number, "Konto " + number, "", new DateTime(2000, 1, 1), AccountCategory.Asset, SubtotalCondition.Normal));
            return account;
        }

    }
}
