using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ModelReportTemplateData;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Tests
{
    /// <summary>
    /// The program as it starts from bin/ (Shared/Program): on a database that holds a client with
    /// its accounts, a draft, a booked circle (saved through the facades) and a report template,
    /// the stored default connection is chosen and the administrator logs in.
    /// </summary>
    [TestClass]
    public class ProgramStartTest
    {
        private static readonly DateTime _date = new DateTime(2024, 5, 2);

        /// <summary>
        /// The data before the start, saved as the program saves it.
        /// </summary>
        internal static void Prepare(TestDatabase database)
        {
            var plugins = BaseData.Join(database, BaseData.Booking().Concat(new IPlugin[] { new PluginModelReportTemplate(), new PluginModelPlanData() }).ToArray());
            var facade = plugins.Get<IPluginModelFacade>();
            var chart = new Chart(facade, "E{NNNN}");
            plugins.Get<IPluginTransactionDataFacade>().Draft(chart.CreateCircle(_date, 119m, "Rechnung"));
            plugins.Get<IPluginTransactionDataFacade>().Book(chart.CreateCircle(_date, 50m, "Zahlung"));
            var template = new ReportTemplate("bilanz");
            facade.Save(template);
            facade.Save(new ReportTemplateData(template, "2", "Bilanz", "Vorlage der Bilanz", "<report>Bilanz</report>"));
        }

        /// <summary>
        /// The kernel loads the plugins from bin/, initialises the menu plugin and builds the main
        /// menu with the window list.
        /// </summary>
        [TestMethod]
        public void RunApplication_LoadsPluginsAndBuildsMainMenu()
        {
            var caption = Ui.Run(() => ProgramWithDatabase.Main.MainMenuStrip.MdiWindowListItem?.Text);

            Assert.AreEqual("Fenster", caption, "Die Fensterliste /zz_windows fehlt im Hauptmenü.");
            Assert.IsTrue(ProgramWithDatabase.Trace.Split('\n').Any(l => l.Contains("Initialisiert: ") && l.Contains("BellaZo.MelnoFen.MdiApp.PluginMenu")),
                ProgramWithDatabase.Trace);
        }

        /// <summary>
        /// The connection stored as default is offered by 283's dialog, passes every connection
        /// test and opens; the report template saved before reads back through 279's models.
        /// </summary>
        [TestMethod]
        public void Start_OpensTheChosenDefaultConnectionAndReadsTheSavedData()
        {
            var read = Ui.Run(() => Ui.Facade.Select<IReportTemplate>(t => t.Key == "bilanz").SingleOrDefault()?.Template);

            Assert.AreEqual(ProgramWithDatabase.Database.Backend.Name, ProgramWithDatabase.Offered);
            Assert.AreEqual("<report>Bilanz</report>", read);
        }

        /// <summary>
        /// Every plugin of bin/ is initialised once the administrator has logged in, the Base
        /// plugins among them; the client, its accounts, the draft, the journal and the balance
        /// read back through them.
        /// </summary>
        [TestMethod]
        public void Start_InitialisesEveryPluginAndReadsBackClientAccountsDraftAndJournal()
        {
            // Read on the program's UI thread, as its forms do.
            var read = Ui.Run(Read);

            Assert.AreEqual("100 Muster GmbH: 1200 Bank, 8400 Erlöse; E0001 Rechnung 119; 1 E0001 Zahlung 50; 1200 50", read);
            var trace = ProgramWithDatabase.Trace;
            Assert.IsFalse(trace.Contains("Nicht initialisiert:"), trace);
            foreach (var plugin in new[]
            {
                "BellaZo.Base.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Base.Model.PluginModelMandatoryClient",
                "BellaZo.Base.TransactionDataDynamicData.PluginTransactionDataSinkDynamicData",
                "BellaZo.Base.TransactionDataRealData.PluginTransactionDataSinkRealData",
                "BellaZo.Base.FacadeTransactionData.PluginFacadeTransactionData", "BellaZo.Base.ServiceWcfHosting.PluginServiceWcf",
                "BellaZo.MelnoFen.Login.PluginLogin",
                "BellaZo.Base.Management.PluginManagement", "BellaZo.Base.EditAccount.PluginEditAccount", "BellaZo.Base.History.PluginHistoryAccount",
                "BellaZo.Base.ManageAccountingCircleControlling.PluginManageAccountingCircleControlling", "BellaZo.Base.SettingMandatoryClient.PluginSettingMandatoryClient",
                "BellaZo.Base.SettingNullValues.PluginSettingNullValues", "BellaZo.Base.SettingTransactionData.PluginSettingTransactionData",
                "BellaZo.Base.SettingValueColors.PluginSettingValueColors",
                "BellaZo.Base.AccountingCircleColumnDistributor.PluginAccountingCircleColumnDistributor",
                "BellaZo.Base.AccountingCircleColumnsProvider.PluginAccountingCircleColumnsProvider",
                "BellaZo.Base.ReportAccount.PluginReportAccount", "BellaZo.Base.ReportBalanceDetails.PluginReportBalanceDetails",
                "BellaZo.Base.ReportBalanceList.PluginReportBalanceList", "BellaZo.Base.ReportBalances.PluginReportBalances",
                "BellaZo.Base.ReportCancelationDetails.PluginReportCancelationDetails", "BellaZo.Base.ReportCrossTable.PluginReportCrossTable",
                "BellaZo.Base.ReportDetails.PluginReportDetails", "BellaZo.Base.ReportDrafts.PluginReportDrafts",
                "BellaZo.Base.ReportJournal.PluginReportJournal", "BellaZo.Base.ReportOpList.PluginReportOpList",
                "BellaZo.Base.ReportProtocol.PluginReportProtocol", "BellaZo.Base.ReportReconciliation.PluginReconciliation",
                "BellaZo.Base.ReportReconciliation.PluginReconciliationDetails", "BellaZo.Base.ReportTAccounts.PluginReportTAccounts",
                "BellaZo.Base.SearchAccountingCircles.PluginSearchAccountingCircles", "BellaZo.Base.ValidateSplits.PluginValidateSplits",
                "BellaZo.Base.ValidateSplits.PluginValidateSplitsSourceDetails",
                "BellaZo.Mapping.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Mapping.ModelReport.PluginModelReport",
                "BellaZo.Mapping.ModelRowSchema.PluginModelRowSchema", "BellaZo.Mapping.ModelColumnSchema.PluginModelColumnSchema",
                "BellaZo.Mapping.Management.PluginManagement", "BellaZo.Mapping.Generator.PluginGenerator",
                "BellaZo.Mapping.CreateRowSchema.PluginCreateRowSchema", "BellaZo.Mapping.TransferCell.PluginTransferCell",
            })
            {
                Assert.IsTrue(trace.Split('\n').Any(l => l.Contains("Initialisiert: ") && l.TrimEnd().EndsWith(" " + plugin)), plugin + " nicht initialisiert:\n" + trace);
            }
        }

        /// <summary>
        /// What the started program's plugins read: the client with its accounts, the drafts of
        /// the day, the journal of the booked data and the bank account's balance.
        /// </summary>
        private static string Read()
        {
            var kernel = MicroKernel.Singleton;
            var client = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMandatoryClient>().Single();
            var accounts = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMainAccount>().Where(a => a.MandatoryClient == client)
                .OrderBy(a => a.Number).Select(a => a.Number + " " + a.Name);
            var query = new QueryByDateFieldParameter(client, null, TransactionDataEnum.Dynamic, _date, _date);
            var circles = kernel.GetPlugin<IPluginDrafts>().GetAccountingCircles(query).GetResults(query)
                .Select(c => c.DocumentNumber + " " + c.Text + " " + c.Amount.ToString("0"));
            var journal = kernel.GetPlugin<IPluginTransactionDataSourceRealData>().GetAccountingCircles(new QueryByJournalParameter(client))
                .SelectMany(c => c.GetAccountingRows()).Cast<AccountingCircleRow>()
                .Select(r => r.Journal + " " + r.AccountingCircle.DocumentNumber + " " + r.AccountingCircle.Text + " " + r.Amount.ToString("0"));
            var balances = new QueryByDateParameter(client, null, TransactionDataEnum.RealData, _date, _date);
            var bank = kernel.GetPlugin<IPluginTransactionDataFacade>().GetSimpleBalances(balances).GetBalances(balances).Single(b => b.Account.Number == "1200");
            return client.Number + " " + client.Name + ": " + string.Join(", ", accounts) + "; " + string.Join(", ", circles) + "; " + string.Join(", ", journal)
                + "; 1200 " + bank.Amount.ToString("0");
        }
    }
}
