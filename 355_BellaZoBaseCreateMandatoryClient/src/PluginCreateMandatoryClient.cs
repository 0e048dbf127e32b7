/*
 * Turns the accepted create-mandatory-client dialog into saved data. Prepare presets the first
 * client number when no client exists yet. Process reads the form and either saves only an empty
 * client or, when both a chart of accounts and a legal form are chosen, also builds accounts from
 * the bundled SKR04 template through TemplateProcessor and every assistant solution plugin. Each
 * save runs inside a named transaction from PluginTransactionRepeater. A client that was created
 * is handed to OnDemand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelnoFen.Kernel.Interfaces;
using MelnoFen.Kernel.Attributes;
using BellaZo.MelnoFen.Lib;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportsLib;

namespace BellaZo.Base.CreateMandatoryClient
{
    public sealed class PluginCreateMandatoryClient : PluginFunctionChildForm<IPluginManagement, FormCreateMandatoryClient>, IPlugin, IPluginAssistentSupporter
    {
        public PluginCreateMandatoryClient()
        {
            Caption = Properties.Resources.MenuCaption;
            AccessPath = "accounting/management/create_mandatory_client";
            AccessCaption = Properties.Resources.AccessCaption;
            AccessDescription = Properties.Resources.AccessDescription;
            MenuPathBase = "/create";
            MenuCaptionBase = Properties.Resources.MenuBaseCaption;
            MenuPath = "/create/10_mandatory_client";
            ShortcutKeys = Properties.Resources.Shortcut.Parse<Keys>();
            Image = Properties.Resources.new_mandantory_client;
            HelpTopic = "249.html#c897";
        }

        [Requirement]
        public IPluginFunctionLogin PluginFunctionLogin
        { get; set; }

        [Requirement]
        public IPluginTransactionRepeater PluginTransactionRepeater
        { get; set; }

        public void Support()
        {
            // Opens the dialog with an empty context.
            Call(new ArrayList());
        }

        #region protected

        protected override void Prepare(FormCreateMandatoryClient form, ArrayList context)
        {
            // Only when no mandatory client is available is the number taken from the
            // FirstMandatoryClientNumber resource.
            if (!PluginModelFacade.GetAvailable<IMandatoryClient>().None())
            { return; }
            form.ClientNumber = Properties.Resources.FirstMandatoryClientNumber;
        }

        protected override void Process(FormCreateMandatoryClient form)
        {
            string clientNumber = form.ClientNumber;
            string clientName = form.ClientName;
            string clientDescription = form.ClientDescription;
            DateTime clientStart = form.ClientStart;

            IMandatoryClient mandatoryClient;

            // The template path needs both selections; if either is missing, only the empty client
            // is created.
            if (form.IsCharOfAccountsSelected && form.IsLegalFormSelected)
            {
                mandatoryClient = CreateFromTemplate(clientNumber, clientName, clientDescription, clientStart, form.LegalForm);
            }
            else
            {
                mandatoryClient = CreateEmpty(clientNumber, clientName, clientDescription, clientStart);
            }

            if (mandatoryClient != null)
            { OnDemand(mandatoryClient); }
        }

        #endregion protected

        #region private

        private IMandatoryClient CreateEmpty(string number, string name, string description, DateTime startDate)
        {
            Condition.ArgumentIsNotNull(number, "number");
            Condition.ArgumentIsNotNull(name, "name");
            // The start date must carry no time of day.
            Condition.ArgumentIs(startDate, d => d.Date == startDate, "starteDate");

            MandatoryClient mandatoryClient = new MandatoryClient();
            // The client data dates and the balance date are set one day before the start; a start
            // on the first day of year Y gives the last day of year Y-1.
            DateTime previousDate = startDate.AddDays(-1);
            MandatoryClientData mandatoryClientData = new MandatoryClientData(mandatoryClient, number, name, description, previousDate, previousDate, true, true);
            BalanceDate balanceDate = new BalanceDate(mandatoryClient, previousDate);

            // Client, balance date and client data are saved inside one transaction; on failure
            // null is returned and Process hands nothing to OnDemand.
            bool success = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreateEmpty).Start(() => Save(mandatoryClient, balanceDate, mandatoryClientData));

            if (!success)
            {
                return null;
            }

            return mandatoryClient;
        }

        private IMandatoryClient CreateFromTemplate(string number, string name, string description, DateTime startDate, LegalForm legalForm)
        {
            // The empty client is saved in its own transaction before the template is processed,
            // so it stays saved even when the template save fails; it is returned in both cases.
            IMandatoryClient mandatoryClient = CreateEmpty(number, name, description, startDate);

            if (mandatoryClient == null)
            { return null; }

            TemplateRawDataTranslator templateRawDataTranslator = new TemplateRawDataTranslator();
            // The first raw row of the template is not translated.
            List<AssistentAccountInformationRow> accountInformationRows = templateRawDataTranslator.Translate(GetTemplateRawData().Skip(1).ToList()).ToList();

            Lib.Classes.AssistentDefaults defaults = new Lib.Classes.AssistentDefaults();
            // The same defaults instance is shared by the base processing and all solution
            // supporters.
            TemplateProcessor templateProcessor = new TemplateProcessor(defaults, mandatoryClient);

            AssistentTemplateProcessorResult baseResult = templateProcessor.ProcessTemplate(accountInformationRows, legalForm);

            Dictionary<IPluginAssistentSolutionSupporter, ITemplateProcessorSolutionResult> solutionResults = ProcessSolutions(accountInformationRows, baseResult, defaults);

            // Runs with a progress dialog; success or failure is reported in a message box, but it
            // does not change the return value.
            bool success = PluginTransactionRepeater.Clone(Properties.Resources.ActionNameCreateFromTemplateName).StartWithProgressDialog(() => Save(baseResult, solutionResults));
            if (success)
            {
                _ = MessageBox.Show(String.Format(Properties.Resources.MessageTextMandatoryClientCeatedFromTemplate, mandatoryClient, Properties.Resources.CaptionSkr04), Properties.Resources.ActionNameCreateFromTemplateName, MessageBoxButtons.OK);
            }
            else
            {
                _ = MessageBox.Show(String.Format(Properties.Resources.MessageTextCreateFromTemplateFail, Properties.Resources.CaptionSkr04), Properties.Resources.ActionNameCreateFromTemplateName, MessageBoxButtons.OK);
            }

            return mandatoryClient;
        }

        private IEnumerable<IPluginAssistentSolutionSupporter> GetSolutionSupporters()
        {
            return Kernel.GetPlugins<IPluginAssistentSolutionSupporter>();
        }

        private static IEnumerable<string> GetTemplateRawData()
        {
            RowBasedFileReader rowBasedFileReader = new RowBasedFileReader();
            string skr04 = Properties.Resources.SKR04;
            return rowBasedFileReader.Read(skr04);
        }

        private Dictionary<IPluginAssistentSolutionSupporter, ITemplateProcessorSolutionResult> ProcessSolutions(IEnumerable<AssistentAccountInformationRow> accountInformations, AssistentTemplateProcessorResult templateProcessorBaseResult, Lib.Classes.AssistentDefaults defaults)
        {
            // Each supporter plugin processes the rows together with the base result; ToDictionary
            // throws ArgumentException if the same supporter instance occurs twice.
            Dictionary<IPluginAssistentSolutionSupporter, ITemplateProcessorSolutionResult> solutionResults =
                GetSolutionSupporters().ToDictionary(solutionSupporter => solutionSupporter, solutionSupporter => solutionSupporter.ProcessTemplate(accountInformations, templateProcessorBaseResult, defaults));
            return solutionResults;
        }

        private void Save(IMandatoryClient mandatoryClient, BalanceDate balanceDate, MandatoryClientData mandatoryClientData)
        {
            PluginModelFacade.Save(new[] { mandatoryClient });
            PluginModelFacade.Save(new[] { balanceDate });
            PluginModelFacade.Save(new[] { mandatoryClientData });
        }

        /// <summary>
        /// Objects are saved before the ones built from them: main and open-item types before their
        /// rules and data, classes after types, accounts after classes, and account data last. Each
        /// supporter then saves its own result, after all base objects.
        /// </summary>
        private void Save(AssistentTemplateProcessorResult templateProcessorBaseResult, Dictionary<IPluginAssistentSolutionSupporter, ITemplateProcessorSolutionResult> solutionResults)
        {
            PluginModelFacade.Save(templateProcessorBaseResult.GetMainAccountTypes().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetOpenItemAccountTypes().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetAccountTypeRules().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetAccountTypesDatas().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetAccountClasses().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetAccountClassDatas().ToArray());
            // The main accounts are narrowed to IAccount so that the generic Save is called for
            // that type.
            PluginModelFacade.Save<IAccount>(templateProcessorBaseResult.GetMainAccounts().OfType<IAccount>().ToArray());
            PluginModelFacade.Save(templateProcessorBaseResult.GetAccountDatas().ToArray());

            foreach (KeyValuePair<IPluginAssistentSolutionSupporter, ITemplateProcessorSolutionResult> solutionResult in solutionResults)
            {
                solutionResult.Key.Save(solutionResult.Value);
            }
        }

        #endregion private
    }
}
