using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.FacadeTransactionData;
using BellaZo.Base.Lib;
using BellaZo.Base.Model;
using BellaZo.Base.ModelAccount;
using BellaZo.Base.ModelAccountData;
using BellaZo.Base.ModelAccountTypeRule;
using BellaZo.Base.ModelDocumentType;
using BellaZo.Base.ServiceCreateOpenItem;
using BellaZo.Base.TransactionDataDocumentNumberGenerator;
using BellaZo.Base.TransactionDataDynamicData;
using BellaZo.Base.TransactionDataRealData;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.DatabaseCreationAndMigration;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.MySql;
using BellaZo.MelnoFen.TransactionRepeater;
using BellaZo.Model.Plugins;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The accounting core joined on a new test database (created by 259 with the scripts of 260
    /// and 357) before the program starts on it: data layer, model facade, the Base models and the
    /// transaction data of the drafts; the user has the id 1 and every right. The data that a test
    /// of the program's start reads back is saved through it.
    /// </summary>
    internal static class BaseData
    {
        public static readonly User User = new User("test") { Id = 1 };

        public static JoinedPlugins Join(TestDatabase database, params IPlugin[] more)
        {
            var creation = new JoinedPlugins(new PluginDbConnection(), new PluginMySqlDirect(),
                new MelnoFen.DatabaseMigrationScripts.PluginDatabaseMigrationScripts(),
                new DatabaseMigrationScripts.PluginDatabaseMigrationScripts(), new PluginDatabaseCreationAndMigration());
            Assert.IsTrue(creation.Get<IPluginDatabaseCreation>().CreateDatabase(database.Administrator, database.BackendUser, database.BackendPassword));
            var auth = new Mock<IPluginAuth>();
            auth.Setup(a => a.Current).Returns(User);
            auth.Setup(a => a.Access(It.IsAny<string>())).Returns(true);
            var plugins = new List<IPlugin>
            {
                new PluginDbConnection(), new PluginMySqlDirect(), new PluginModelFacade(), new PluginReportException(),
                new PluginTransactionRepeater(), auth.Object,
                new PluginModelMandatoryClient(), new PluginModelMandatoryClientData(), new PluginModelBalanceDate(),
                new PluginModelAccountingUnit(), new PluginModelAccountingUnitData(), new PluginModelAssessment(), new PluginModelAssessmentData(),
                new PluginModelAccountType(), new PluginModelAccountTypeData(), new PluginModelAccountClass(), new PluginModelAccountClassData(),
                new PluginModelAccount(), new PluginModelAccountData(), new PluginModelRule(), new PluginModelTermOfPayment(),
                new PluginModelAccountTypeRule(), new PluginModelDocumentType(), new PluginModelDocumentTypeData(),
                new PluginModelMainAccount(), new PluginModelOpenItemAccount(),
                new PluginModelTemplateAccountingCircle(), new PluginModelTemplateAccountingRow(),
                new PluginModelTemplateAccountingRowAccount(), new PluginModelLinkTemplateAccountingRowAccount(),
                new PluginServiceCreateOpenItem(), new PluginTransactionDataDocumentNumberGenerator(),
                new PluginTransactionDataSourceDynamicData(), new PluginTransactionDataSinkDynamicData(),
            };
            plugins.AddRange(more);
            var joined = new JoinedPlugins(plugins.ToArray());
            joined.Get<IPluginDbConnection>().Active = database.Backend;
            return joined;
        }

        /// <summary>
        /// The plugins of the booked data: the facade with the sink and source of 434.
        /// </summary>
        public static IPlugin[] Booking() => new IPlugin[]
        {
            new PluginFacadeTransactionData(), new PluginTransactionDataSinkRealData(), new PluginTransactionDataSourceRealData(),
            new PluginTaggingAccountingCircle(), new BookPipeInvoker.PluginBookPipeInvoker(),
        };
    }

    /// <summary>
    /// A small chart of accounts: the client (100 by default) with the main account type 1
    /// "Sachkonten", its class, the accounts 1200 (Bank, asset) and 8400 (Erlöse, nominal) and the
    /// document type AR (numbered by the pattern, if one is given); its circles are booked by the
    /// kernel's logged-in user.
    /// </summary>
    internal sealed class Chart
    {
        public Chart(IPluginModelFacade facade, string pattern = "", string number = "100")
        {
            Client = new MandatoryClient();
            facade.Save(Client);
            facade.Save(new MandatoryClientData(Client, number, "Muster GmbH", "", new DateTime(2000, 1, 1), new DateTime(2000, 1, 1)));
            Type = Client.CreateMainAccountType(false);
            facade.Save(Type);
            facade.Save(new AccountTypeData(Type, "1", "Sachkonten", ""));
            Class = new AccountClass(Type);
            facade.Save(Class);
            facade.Save(new AccountClassData(Class, "1", "Konten", ""));
            Bank = CreateAccount(facade, "1200", "Bank", AccountCategory.Asset);
            Revenue = CreateAccount(facade, "8400", "Erlöse", AccountCategory.Nominal);
            DocumentType = new DocumentType();
            facade.Save(DocumentType);
            facade.Save(new DocumentTypeData(DocumentType, "AR", "Ausgangsrechnung", "", pattern));
            Unit = facade.Default<IAccountingUnit>();
        }

        public MainAccount Bank { get; }

        public AccountClass Class { get; }

        public MandatoryClient Client { get; }

        public DocumentType DocumentType { get; }

        public MainAccount Revenue { get; }

        public IMainAccountType Type { get; }

        public IAccountingUnit Unit { get; }

        /// <summary>
        /// A circle of one row: amount from the bank to the revenues on the day (in the default
        /// unit, so the quantity is the amount).
        /// </summary>
        public AccountingCircle CreateCircle(DateTime date, decimal amount, string text)
        {
            var user = MicroKernel.Singleton.GetPlugin<IPluginAuth>().Current;
            var circle = new AccountingCircle(Unit, null, DocumentType, user);
            circle.Add(new AccountingCircleData(date, date, "B1", text, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Unit, amount);
            row.Add(AccountingSide.Debit, Bank);
            row.Add(AccountingSide.Credit, Revenue);
            circle.Add(row);
            return circle;
        }

        private MainAccount CreateAccount(IPluginModelFacade facade, string number, string name, AccountCategory category)
        {
            var account = new MainAccount(Class);
            facade.Save(account);
            facade.Save(new AccountData(account, number, name, "", new DateTime(2000, 1, 1), category, SubtotalCondition.Normal));
            return account;
        }
    }
}
