/*
 * Runs end-to-end checks against the started desktop program and its database: the plugin kernel,
 * the main menu, the chosen default connection, the schema migrations of several solutions, and
 * the data read back through the plugins. Prepare writes a client's draft, a booked circle and a
 * report template through the same facades the program uses, and the read-back tests expect
 * exactly those values. Reads that go through plugins or forms are wrapped in Ui.Run so they
 * execute on the program's UI thread. Schema checks count rows of the migration table and of
 * information_schema, so each expected number is the exact number of scripts, tables or columns a
 * solution must have created.
 */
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
        /// <summary>
        /// The single day used both to create the circles in Prepare and as the from and to bound
        /// of the queries in Read, so the one-day queries there find exactly the circles written
        /// here.
        /// </summary>
        private static readonly DateTime _date = new DateTime(2024, 5, 2);

        /// <summary>
        /// The data before the start, saved as the program saves it.
        /// </summary>
        internal static void Prepare(TestDatabase database)
        {
            // Joins the booking plugins with the report-template and plan-data plugins on the
            // given database, so the template saved below has a model plugin to persist it.
            var plugins = BaseData.Join(database, BaseData.Booking().Concat(new IPlugin[] { new PluginModelReportTemplate(), new PluginModelPlanData() }).ToArray());
            // One model facade serves both the chart and the template saves below.
            var facade = plugins.Get<IPluginModelFacade>();
            // Circles created by this chart take their document numbers from the pattern
            // "E{NNNN}". The expected string in the read-back test shows both the draft and the
            // booked circle carrying E0001.
            var chart = new Chart(facade, "E{NNNN}");
            // The 119 "Rechnung" circle is only drafted. It is dynamic data, so the read-back test
            // finds it among the drafts but not in the journal or in the real-data balance.
            plugins.Get<IPluginTransactionDataFacade>().Draft(chart.CreateCircle(_date, 119m, "Rechnung"));
            // The 50 "Zahlung" circle is booked. It is the only real data, which is why the
            // journal lists only it and the 1200 balance reads 50 and not 169.
            plugins.Get<IPluginTransactionDataFacade>().Book(chart.CreateCircle(_date, 50m, "Zahlung"));
            // The key "bilanz" is what the connection test later selects on, so the key here and
            // the filter there must match.
            var template = new ReportTemplate("bilanz");
            // The template is saved before its data because the data object below is built on it.
            facade.Save(template);
            // The last argument is the template text that the connection test reads back and
            // compares verbatim.
            facade.Save(new ReportTemplateData(template, "2", "Bilanz", "Vorlage der Bilanz", "<report>Bilanz</report>"));
        }

        /// <summary>
        /// The kernel loads the plugins from bin/, initialises the menu plugin and builds the main
        /// menu with the window list.
        /// </summary>
        [TestMethod]
        public void RunApplication_LoadsPluginsAndBuildsMainMenu()
        {
            // The null-conditional yields null when the main menu has no window-list item. The
            // assertion below then fails with its own message instead of a NullReferenceException
            // on the UI thread.
            var caption = Ui.Run(() => ProgramWithDatabase.Main.MainMenuStrip.MdiWindowListItem?.Text);

            // "Fenster" is the text the window-list item must carry. Any other caption, or none,
            // fails with the message naming the missing menu entry.
            Assert.AreEqual("Fenster", caption, "Die Fensterliste /zz_windows fehlt im Hauptmenü.");
            // The trace is split into lines, and one line must name both the "Initialisiert: "
            // marker and the menu plugin. Passing the whole trace as the message shows what was
            // initialised when the check fails.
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
            // SingleOrDefault returns null when no template has the key, so read becomes null and
            // the equality check fails. Two templates with the same key would throw instead.
            var read = Ui.Run(() => Ui.Facade.Select<IReportTemplate>(t => t.Key == "bilanz").SingleOrDefault()?.Template);

            // The dialog must have offered the connection whose name is the backend name of the
            // test database, which is the stored default.
            Assert.AreEqual(ProgramWithDatabase.Database.Backend.Name, ProgramWithDatabase.Offered);
            // The exact text saved in Prepare must come back unchanged through the program's
            // models.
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

            // The expected string is built by Read in four parts separated by "; ": client and its
            // accounts ordered by number, the day's drafts, the journal rows, and the balance of
            // account 1200. For example, the draft part "E0001 Rechnung 119" comes from the 119m
            // circle formatted with "0", which prints no decimals.
            Assert.AreEqual("100 Muster GmbH: 1200 Bank, 8400 Erlöse; E0001 Rechnung 119; 1 E0001 Zahlung 50; 1200 50", read);
            // The trace is read once and reused for the checks below and as the failure message of
            // each.
            var trace = ProgramWithDatabase.Trace;
            // A single "Nicht initialisiert:" line anywhere in the trace fails the test, even for
            // a plugin not in the list below.
            Assert.IsFalse(trace.Contains("Nicht initialisiert:"), trace);
            // Each name is a full type name. The loop checks that every one of them appears as
            // initialised; the list is not required to be complete or in trace order.
            foreach (var plugin in new[]
            {
                "BellaZo.Base.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Base.Model.PluginModelMandatoryClient",
                "BellaZo.Base.TransactionDataDynamicData.PluginTransactionDataSinkDynamicData",
                "BellaZo.Base.TransactionDataRealData.PluginTransactionDataSinkRealData",
                "BellaZo.Base.FacadeTransactionData.PluginFacadeTransactionData", "BellaZo.Base.ServiceWcfHosting.PluginServiceWcf",
                "BellaZo.MelnoFen.Login.PluginLogin",
                "BellaZo.ContinuousObligations.Manage.PluginManagement", "BellaZo.ContinuousObligations.PersistAccountingCircles.PluginPersistence",
                "BellaZo.ContinuousObligations.ModelContinuousObligationData.PluginModelContinuousObligation",
                "BellaZo.ContinuousObligations.TransactionData.PluginModelTransactionDataSource",
                "BellaZo.ContinuousObligations.Plugins.PluginShowAccountingCircleObligation",
                "BellaZo.Budget.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Budget.ModelPlanData.PluginModelPlan",
                "BellaZo.Budget.Management.PluginManagement", "BellaZo.Budget.Report.PluginReport", "BellaZo.Budget.ServiceWcf.PluginServiceWcf",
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
                "BellaZo.Base.ReportAccountingCircleTags.PluginReportAccountingCircleTags",
                "BellaZo.Base.SearchAccountingCircles.PluginSearchAccountingCircles", "BellaZo.Base.ValidateSplits.PluginValidateSplits",
                "BellaZo.Base.ValidateSplits.PluginValidateSplitsSourceDetails",
                "BellaZo.Connectors.ConnectorFacade.PluginContactFacade", "BellaZo.Connectors.Adapter.BellaZoKontakte.PluginAdapterBellaZoKontakte",
                "BellaZo.Connectors.CreateContact.PluginCreateContact", "BellaZo.Connectors.ManageContactAccount.PluginManageContactAccount",
                "BellaZo.Connectors.ManageSettings.PluginManageSettings", "BellaZo.Finanzamt.UStVA2011.PluginUStVA2011", "BellaZo.Finanzamt.ZM.PluginZM",
                "BellaZo.Documents.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Documents.Facade.PluginFacade",
                "BellaZo.Documents.AdapterBellaZo.PluginAdapterBellaZo", "BellaZo.Documents.AdapterDmsStarke.PluginAdapterDmsStarke",
                "BellaZo.Documents.AdapterSelector.PluginAdapterSelector", "BellaZo.Documents.ModelAccountingCircleLink.PluginModelAccountingCircleLink",
                "BellaZo.Documents.Pipe.PluginPipe", "BellaZo.Documents.BookNext.PluginBookNext", "BellaZo.Documents.BookNextRejection.PluginBookNextRejection",
                "BellaZo.Documents.BookPipeCancellation.PluginBookPipeCancellation", "BellaZo.Documents.Explorer.PluginExplorer",
                "BellaZo.Documents.ViewModelConnector.PluginViewModelConnector", "BellaZo.Documents.LinkAccountingCircle.PluginLinkAccountingCircle",
                "BellaZo.Documents.ShowDocument.PluginShowDocument", "BellaZo.Documents.ShowAccountingHints.PluginShowAccountingHints",
                "BellaZo.Documents.AccountingCircleColumnsProvider.PluginAccountingCircleColumnsProvider",
                "BellaZo.Documents.ProviderTagHolderObjects.PluginTagProviderTagHolderObjects",
                "BellaZo.Commitments.DatabaseMigrationScripts.PluginMigrationScripts", "BellaZo.Commitments.Model.PluginModelCommitment",
                "BellaZo.Commitments.Management.PluginManagement", "BellaZo.Commitments.CreateVoucher.PluginCreateVoucher",
                "BellaZo.ZennoVel.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.ZennoVel.CreateInvoice.PluginCreateInvoiceWithWord",
                "BellaZo.ZennoVel.CreateReminder.PluginCreateReminder", "BellaZo.ZennoVel.ConnectorCreatePersonalAccount.PluginCreatePersonalAccount",
                "BellaZo.Payment.ModelInstruction.PluginModelInstruction", "BellaZo.Payment.Plugins.PluginModelInstructionBooking",
                "BellaZo.Payment.Plugins.PluginModelInstructionExecution", "BellaZo.Payment.Plugins.PluginModelInstructionOrder",
                "BellaZo.Payment.ModelBankingAccount.PluginModelBankingAccount", "BellaZo.Payment.ModelBankMovement.PluginModelBankMovement",
                "BellaZo.Payment.Plugins.PluginModelBankMovementBooking", "BellaZo.Payment.ModelPaymentSetting.PluginModelPaymentSetting",
                "BellaZo.Payment.ModelTransferProtocol.PluginModelTransferProtocol", "BellaZo.Payment.ModelBankingContact.PluginModelBankingContact",
                "BellaZo.Payment.ModelBankingContact.PluginModelBankingContactData", "BellaZo.Payment.DatabaseMigrationScripts.PluginDatabaseMigrationScripts",
                "BellaZo.Payment.DataExchangeMethodDta.PluginBankingDta", "BellaZo.Payment.BankingFinTs.PluginBankingFinTs",
                "BellaZo.Payment.BankingFacade.PluginBankingFacade", "BellaZo.Payment.OpenItemBalances.PluginOpenItemBalances",
                "BellaZo.Payment.BookVeto.PluginBookVeto", "BellaZo.Payment.CreateMandateUtil.PluginCreateMandateUtil",
                "BellaZo.Payment.DeletionConfirmerAccount.PluginDeletionConfirmerAccount", "BellaZo.Payment.Pipe.PluginPipe",
                "BellaZo.Payment.SuggestBankMovementAllocation.PluginSuggestBankMovementAllocation",
                "BellaZo.Payment.AllocationForecast.PluginAllocationForecast", "BellaZo.Payment.BankingAccountForecast.PluginBankingAccountForecast",
                "BellaZo.Payment.CashFlowForecast.PluginCashFlowForecast",
                "BellaZo.Payment.TransactionDataSourcePercentAccounts.PluginTransactionDataSourcePreviewPercentAccounts",
                "BellaZo.Payment.DeleteInstruction.PluginDeleteInstruction", "BellaZo.Payment.DeleteMandate.PluginDeleteMandate",
                "BellaZo.Payment.EditInstructionsPipe.PluginEditInstructionsPipe", "BellaZo.Payment.EditMandate.PluginEditMandate",
                "BellaZo.Payment.EditPaymentSetting.PluginEditPaymentSetting", "BellaZo.Payment.History.PluginHistoryBankMovement",
                "BellaZo.Payment.History.PluginHistoryBankingAccount", "BellaZo.Payment.History.PluginHistoryBankingContactFinTs",
                "BellaZo.Payment.History.PluginHistoryInstruction", "BellaZo.Payment.History.PluginHistoryPaymentSetting",
                "BellaZo.Payment.ManageBankingAccounts.PluginManageBankingAccount", "BellaZo.Payment.ManageBankmovementBooking.PluginManageBankmovementBooking",
                "BellaZo.Payment.ManageMandateAccountType.PluginManageMandateAccountType", "BellaZo.Payment.ManageMandates.PluginManageMandates",
                "BellaZo.Payment.Management.PluginManagement", "BellaZo.Payment.ManageSolvency.PluginManageSolvency",
                "BellaZo.Payment.OpenItemInstructionTracking.PluginOpenItemInstructionTracking", "BellaZo.Payment.ReportBankAccount.PluginCheckBankingAccount",
                "BellaZo.Payment.ReportBankAccount.PluginReportBankingAccount", "BellaZo.Payment.ReportBankAccount.PluginReportBankingAccountFromContext",
                "BellaZo.Payment.ReverseProjection.PluginReverseProjection", "BellaZo.Payment.ShowAccountingCircleForBankMovement.PluginShowAccountingCircleForBankMovement",
                "BellaZo.Payment.ShowDocument.PluginShowDocument", "BellaZo.Payment.UpdateBankAccountOwner.PluginUpdateBankAccountOwner",
                "BellaZo.Payment.AllocateBankMovements.PluginAllocateBankMovement", "BellaZo.Payment.CompleteMandate.PluginCompleteMandate",
                "BellaZo.Payment.SaveOrdersAndBook.PluginSaveOrdersAndBook",
                "BellaZo.IO.Datev.DatabaseMigrationScripts.PluginMigrationScripts", "BellaZo.IO.Datev.ModelDatevAccount.PluginModelDatevAccount",
                "BellaZo.IO.Datev.ModelDatevAccountMapping.PluginModelDatevAccountMapping", "BellaZo.IO.Datev.ModelBaseSettings.PluginModelBaseSettings",
                "BellaZo.IO.Datev.ModelDatevFormat.PluginModelDatevFormat", "BellaZo.IO.Datev.ModelAccountingKey.PluginModelAccountingKey",
                "BellaZo.IO.Datev.ModelDatevFormatSpecification.PluginDatevFormatSpecificationCreation",
                "BellaZo.IO.Datev.EditAccountMapping.PluginEditAccountMapping", "BellaZo.IO.Datev.EditAccountClassMapping.PluginEditAccountClassMappings",
                "BellaZo.IO.Datev.EditBaseSettings.PluginEditBaseSettings", "BellaZo.IO.Datev.Preferences.PluginControlPreferences",
                "BellaZo.IO.Datev.Utilities.PluginControlUtilities", "BellaZo.IO.Datev.CreateDatevAccount.PluginCreateDatevAccount",
                "BellaZo.IO.Datev.CreateDatevAccountMapping.PluginCreateDatevAccountMapping", "BellaZo.IO.Datev.HistorySettings.PluginHistoryDatevAccountMapping",
                "BellaZo.IO.Datev.AssistentSupporter.PluginAssistentSupporter",
                "BellaZo.GARVALIA.DatabaseMigrationScripts.PluginMigrationScripts", "BellaZo.GARVALIA.ModelProceeding.PluginModelProceeding",
                "BellaZo.GARVALIA.ModelProceedingData.PluginModelProceedingData", "BellaZo.GARVALIA.ModelAssessmentItem.PluginModelAssessmentItem",
                "BellaZo.GARVALIA.ModelChangeInValueBaseData.PluginModelChangeInValueBaseData", "BellaZo.GARVALIA.Lib.PluginWorkingFunctionBasicAddition",
                "BellaZo.GARVALIA.LinearDepreciation.PluginLinearDepreciation", "BellaZo.GARVALIA.LinearDepreciation.PluginLinearDepreciationRounded",
                "BellaZo.GARVALIA.GeometricDegressiveDepreciation.PluginGeometricDegressiveDepreciation",
                "BellaZo.GARVALIA.ChangeInValueDataSupplier.PluginChangeInValueDataSupplier", "BellaZo.GARVALIA.BalancesSupplier.PluginBalancesSupplier",
                "BellaZo.GARVALIA.TransactionData.PluginModelTransactionDataSource", "BellaZo.GARVALIA.ProceedingCreator.PluginProceedingCreator",
                "BellaZo.GARVALIA.AssessmentItemCreation.PluginAssessmentItemCreation", "BellaZo.GARVALIA.PluginBookVeto.PluginBookVeto",
                "BellaZo.GARVALIA.DeletionConfirmerAccount.PluginDeletionConfirmerAccount",
                "BellaZo.GARVALIA.DeletionConfirmerAccountType.PluginDeletionConfirmerAccountType",
                "BellaZo.GARVALIA.DeletionConfirmerDocumentType.PluginDeletionConfirmerDocumentType", "BellaZo.GARVALIA.ServiceWcf.PluginServiceWcf",
                "BellaZo.GARVALIA.BalancesOverview.PluginBalancesOverview",
                "BellaZo.GARVALIA.EditAssessmentItemSubordinate.PluginEditAssessmentItemSubordinate",
                "BellaZo.GARVALIA.EditChangeInValueBase.PluginEditChangeInValueBase",
                "BellaZo.GARVALIA.EditTemplateAccountingDegreeInternal.PluginEditTemplateAccountingDegreeInternal",
                "BellaZo.GARVALIA.InventoryCards.PluginEditInventoryCards",
                "BellaZo.GARVALIA.Management.PluginGeneralizedAssetsAccountingManagement",
                "BellaZo.GARVALIA.EditAccountConfiguration.PluginEditAccountConfiguration",
                "BellaZo.GARVALIA.EditFunctionConfiguration.PluginEditFunctionConfiguration", "BellaZo.GARVALIA.EditProceeding.PluginEditProceeding",
                "BellaZo.GARVALIA.PreferencesManagement.PluginControlPreferences",
                "BellaZo.GARVALIA.AccountMonitoringBooking.PluginAccountMonitoringBooking",
                "BellaZo.GARVALIA.AssessmentItemAcount.PluginAssessmentItemAcount",
                "BellaZo.GARVALIA.ChangeInValueBaseAssignment.PluginChangeInValueBaseAssignment",
                "BellaZo.GARVALIA.CreateAssessmentItemSubordinate.PluginCreateAssessmentItemSubordinate",
                "BellaZo.GARVALIA.DeleteAssessmentItem.PluginDeleteAssessmentItem",
                "BellaZo.GARVALIA.DeleteChangeInValueBase.PluginDeleteChangeInValueBase",
                "BellaZo.GARVALIA.DeleteProceeding.PluginContextFunctionDeleteProceeding",
                "BellaZo.GARVALIA.ManagementAccountMonitoring.PluginAccountMonitoring",
                "BellaZo.GARVALIA.AssetHistorySheet.PluginReportAssetHistorySheet", "BellaZo.GARVALIA.ShowAssessmentItem.PluginShowAssessmentItem",
                "BellaZo.GARVALIA.History.PluginHistoryAssessmentItem", "BellaZo.GARVALIA.History.PluginHistoryChangeInValueBase",
                "BellaZo.GARVALIA.HistoryConfiguration.PluginHistoryAccountConfiguration",
                "BellaZo.GARVALIA.HistoryConfiguration.PluginHistoryFunctionConfiguration",
                "BellaZo.GARVALIA.HistoryConfiguration.PluginHistoryProceeding",
                "BellaZo.GARVALIA.ChangeInValuePersistence.PluginChangeInValuePersistence",
                "BellaZo.GARVALIA.CreateAccountConfiguration.PluginCreateAccountConfiguration",
                "BellaZo.GARVALIA.CreateAssessmentItem.PluginCreateAssessmentItem",
                "BellaZo.GARVALIA.CreateFunctionConfiguration.PluginCreateFunctionConfiguration",
                "BellaZo.GARVALIA.CreateInventoryCard.PluginCreateInventoryCard", "BellaZo.GARVALIA.CreateProceeding.PluginCreateProceeding",
                "BellaZo.GARVALIA.MigrationAdditionalData.PluginMigrationAdditionalData",
                "BellaZo.Mapping.DatabaseMigrationScripts.PluginDatabaseMigrationScripts", "BellaZo.Mapping.ModelReport.PluginModelReport",
                "BellaZo.Mapping.ModelRowSchema.PluginModelRowSchema", "BellaZo.Mapping.ModelColumnSchema.PluginModelColumnSchema",
                "BellaZo.Mapping.Management.PluginManagement", "BellaZo.Mapping.Generator.PluginGenerator",
                "BellaZo.Mapping.CreateRowSchema.PluginCreateRowSchema", "BellaZo.Mapping.TransferCell.PluginTransferCell",
                "BellaZo.Payroll.DatabaseMigrationScripts.PluginMigrationScripts", "BellaZo.Payroll.AccountSystem.PluginPayrollAccountSystem",
                "BellaZo.Payroll.Model.PluginModelPayroll", "BellaZo.Payroll.Model.PluginModelAccountSystemDefinition",
                "BellaZo.Payroll.TransactionData.PluginAccountingCircle", "BellaZo.Payroll.FinishPayroll.PluginFinishPayroll",
                "BellaZo.Payroll.ImportDatevWage.PluginImportDatevWageList86", "BellaZo.Payroll.ImportDatevWage.PluginImportDatevWageBookStack",
                "BellaZo.Payroll.ImportAllokist.PluginImportAllokist", "BellaZo.Payroll.EditRules.PluginEditEmployeeRules",
                "BellaZo.Payroll.EditPayrolls.PluginEmployeePayrolls", "BellaZo.Payroll.EditPayrolls.PluginEditPayrollData",
                "BellaZo.Payroll.ShowPayrollAccountingCircle.PluginShowPayrollAccountingCircle",
                "BellaZo.IO.Datev.AccountingCircleBuilder.PluginAccountingCircleBuilder",
                "BellaZo.IO.Datev.PresentationImport.PluginControlDatevImport", "BellaZo.IO.Datev.PresentationExport.PluginControlDatevExport",
                "BellaZo.IO.Datev.Utilities.ExportRejected.PluginControlDatevExportRejected",
                "BellaZo.IO.Datev.ImportTranslatorSelector.PluginImportTanslatorSelector",
                "BellaZo.IO.Datev.ImportTranslatorBookStack.PluginImportTranslatorBookStack",
                "BellaZo.IO.Datev.ImportTranslatorImpersonalAccounts.PluginImportTranslatorImpersonalAccounts",
                "BellaZo.IO.Datev.ImportTranslatorPersonalAccounts.PluginImportTranslatorPersonalAccounts",
                "BellaZo.IO.Datev.ExportTranslatorBookStack.PluginExportTranslatorBookStack",
                "BellaZo.IO.Datev.ExportTranslatorImpersonalAccounts.PluginExportTranslatorImpersonalAccounts",
                "BellaZo.IO.Datev.ExportTranslatorPersonalAccounts.PluginExportTranslatorPersonalAccounts",
                "BellaZo.IO.Datev.DeleteTagAccountingCircleExcludeFromExport.PluginDeleteTagAccountingCircleExcludeFromExport",
                "BellaZo.IO.Datev.TagAccountingCircleExcludeFromExport.PluginTagAccountingCircleExcludeFromExport",
                "BellaZo.IO.Datev.FilterAccountingCircles.PluginFilterAccountingCircles",
                "BellaZo.IO.Datev.HandleImportByBuggyConfiguration.PluginHandleImportByBuggyConfiguration",
                "BellaZo.IO.Datev.ManageTagCorrectionAfterRejection.PluginManageTagCorrectionAfterRejection",
                "BellaZo.IO.Datev.ReportAccountingCirclesOnBookstackRow.PluginReportAccountingCirclesOnBookStackRow",
            })
            {
                // TrimEnd drops a trailing carriage return left by splitting on '\n' alone. The
                // leading space in the EndsWith argument anchors the whole type name, so
                // "...ReportBankAccount.PluginReportBankingAccount" does not match a line for
                // "...PluginReportBankingAccountFromContext", and no longer name that merely ends
                // with the same text is accepted.
                Assert.IsTrue(trace.Split('\n').Any(l => l.Contains("Initialisiert: ") && l.TrimEnd().EndsWith(" " + plugin)), plugin + " nicht initialisiert:\n" + trace);
            }
            // The Documents' migrations (110) ran: their last script's index is there.
            Assert.AreEqual(1, ProgramWithDatabase.Database.Query("SHOW INDEX FROM accounting_circle_link WHERE Key_name = 'ix_accounting_circle_link_external_dms'").Count);
        }

        /// <summary>
        /// 051: the four scripts of the continuous obligations run on the new database at the
        /// start; their tables are there and the obligations' models read them.
        /// </summary>
        [TestMethod]
        public void Start_RunsTheContinuousObligationsScripts()
        {
            // All schema checks below run directly against the database the program started on,
            // not through plugins, so they need no UI thread.
            var database = ProgramWithDatabase.Database;

            // Each script that ran leaves one row in `migration` tagged with its solution. Exactly
            // four rows means all four scripts ran, each only once.
            Assert.AreEqual(4, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'ContinuousObligations'").Count);
            // The database name limits the count to this test's schema, so tables of other schemas
            // on the same server are not counted. Five tables must carry the prefix.
            Assert.AreEqual(5, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME LIKE 'continuous_obligation%'").Count);
            // Both columns must exist on the data table. A count of 1 would mean one of the later
            // scripts did not apply.
            Assert.AreEqual(2, database.Query("SELECT 1 FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME = 'continuous_obligation_data' AND COLUMN_NAME IN ('tags', 'memo')").Count);
        }

        /// <summary>
        /// 311: the payment scripts (the tables and the 21 migrations after them) run on the new
        /// database at the start; the payment tables are there with the columns of the last scripts.
        /// </summary>
        [TestMethod]
        public void Start_RunsThePaymentScripts()
        {
            // Reads the same started database as the other schema checks.
            var database = ProgramWithDatabase.Database;

            // 22 rows: one for the script creating the tables plus one for each of the 21
            // migrations after it.
            Assert.AreEqual(22, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'Payment'").Count);
            // The length condition makes this count 1 only when corr_name has its final width of
            // 255. The column existing with another length counts 0.
            Assert.AreEqual(1, database.Query("SELECT 1 FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME = 'bank_movement' AND COLUMN_NAME = 'corr_name' AND CHARACTER_MAXIMUM_LENGTH = 255").Count);
            // The IN list names sixteen tables and the expected count is sixteen, so every listed
            // table must exist in this schema.
            Assert.AreEqual(16, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME IN ('instruction', 'instruction_deletion', 'instruction_booking', 'instruction_execution', 'instruction_transmission', "
                + "'banking_account', 'banking_account_deletion', 'bank_movement', 'bank_movement_booking', 'bank_movement_booking_deletion', "
                + "'payment_setting', 'payment_setting_deletion', 'transfer_protocol', 'banking_contact', 'banking_contact_deletion', 'banking_contact_data')").Count);
        }

        /// <summary>
        /// 071: the seven DATEV scripts run on the new database at the start; the tables of the
        /// models are there with the columns of the later scripts.
        /// </summary>
        [TestMethod]
        public void Start_RunsTheDatevScripts()
        {
            // Reads the same started database as the other schema checks.
            var database = ProgramWithDatabase.Database;

            // Seven rows tagged 'DatevIO' means all seven scripts of that solution ran, once each.
            Assert.AreEqual(7, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'DatevIO'").Count);
            // Both columns come from later scripts. Finding both on the base-setting data table
            // proves those scripts ran after the one creating it.
            Assert.AreEqual(2, database.Query("SELECT 1 FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME = 'datev_base_setting_data' AND COLUMN_NAME IN ('pair_number_bellazo_identity', 'export_exclude_pairs')").Count);
        }

        /// <summary>
        /// 169: the three scripts of the fixed-asset accounting run on the new database at the
        /// start; their tables (with the columns of the later two) are there.
        /// </summary>
        [TestMethod]
        public void Start_RunsTheGarvaliaScripts()
        {
            // Reads the same started database as the other schema checks.
            var database = ProgramWithDatabase.Database;

            // Three migration rows: the creating script and the two later ones.
            Assert.AreEqual(3, database.Query("SELECT 1 FROM `migration` WHERE `solution` = 'GARVALIA'").Count);
            // The C# string gives the SQL pattern garvalia\_%, where the escaped underscore
            // matches only a literal underscore. Only tables named with that exact prefix are
            // counted, and eighteen are expected.
            Assert.AreEqual(18, database.Query("SELECT 1 FROM information_schema.TABLES WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND TABLE_NAME LIKE 'garvalia\\_%'").Count);
            // This count has no table filter, so it counts every column of those two names in any
            // table of the schema. Two means each name occurs exactly once.
            Assert.AreEqual(2, database.Query("SELECT 1 FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = '" + database.Name
                + "' AND COLUMN_NAME IN ('rate_percentage', 'additional_migration_data')").Count);
        }

        /// <summary>
        /// What the started program's plugins read: the client with its accounts, the drafts of
        /// the day, the journal of the booked data and the bank account's balance.
        /// </summary>
        private static string Read()
        {
            // Read goes through the kernel the started program holds, not through the plugins
            // built in Prepare, so it proves the program itself sees the data.
            var kernel = MicroKernel.Singleton;
            // Single throws when there is no client or more than one, so the test fails unless the
            // database holds exactly the one client Prepare wrote.
            var client = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMandatoryClient>().Single();
            // Only the client's main accounts are taken, ordered by number and formatted as number
            // and name, giving "1200 Bank, 8400 Erlöse".
            var accounts = kernel.GetPlugin<IPluginModelFacade>().GetAvailable<IMainAccount>().Where(a => a.MandatoryClient == client)
                .OrderBy(a => a.Number).Select(a => a.Number + " " + a.Name);
            // Dynamic data over a range from the fixed day to the same day finds the draft written
            // in Prepare.
            var query = new QueryByDateFieldParameter(client, null, TransactionDataEnum.Dynamic, _date, _date);
            // The drafts plugin returns a result that is evaluated with the same query object.
            // Each circle becomes document number, text and amount without decimals.
            var circles = kernel.GetPlugin<IPluginDrafts>().GetAccountingCircles(query).GetResults(query)
                .Select(c => c.DocumentNumber + " " + c.Text + " " + c.Amount.ToString("0"));
            // The journal query reads only booked real data, so the draft is absent. Every row of
            // each circle is cast to AccountingCircleRow; a row of another type would throw
            // InvalidCastException.
            var journal = kernel.GetPlugin<IPluginTransactionDataSourceRealData>().GetAccountingCircles(new QueryByJournalParameter(client))
                .SelectMany(c => c.GetAccountingRows()).Cast<AccountingCircleRow>()
                .Select(r => r.Journal + " " + r.AccountingCircle.DocumentNumber + " " + r.AccountingCircle.Text + " " + r.Amount.ToString("0"));
            // Real-data balances for the single day. Only the booked 50 counts, not the drafted
            // 119.
            var balances = new QueryByDateParameter(client, null, TransactionDataEnum.RealData, _date, _date);
            // Single with the account-number filter throws unless exactly one balance belongs to
            // account 1200.
            var bank = kernel.GetPlugin<IPluginTransactionDataFacade>().GetSimpleBalances(balances).GetBalances(balances).Single(b => b.Account.Number == "1200");
            // The parts are joined in a fixed order that the assertion's expected string mirrors.
            // Reordering any part here, or the accounts or rows inside a part, breaks the
            // comparison.
            return client.Number + " " + client.Name + ": " + string.Join(", ", accounts) + "; " + string.Join(", ", circles) + "; " + string.Join(", ", journal)
                + "; 1200 " + bank.Amount.ToString("0");
        }
    }
}
