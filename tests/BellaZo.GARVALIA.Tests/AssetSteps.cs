using System;
using System.Linq;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.Lib;
using BellaZo.Mapping.CreateLinks;
using BellaZo.Mapping.Lib;
using BellaZo.Mapping.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// A client of its own with a depreciation account and a proceeding made by the proceeding
    /// creator (198), and the steps on its assets that the tests take: an asset made by the
    /// item creation (155), its acquisition booked through the kernel's facade, and its
    /// depreciation basis saved as the program saves (the basis dialog 160 and the preferences'
    /// editors 166/176 are the asset management tests').
    /// </summary>
    internal sealed class AssetSteps
    {
        private AssetSteps(string number, Func<AssetSteps, IProceeding> createProceeding)
        {
            Chart = ProgramSteps.CreateChart(number);
            Assessment = ProgramSteps.Save(() =>
            {
                var assessment = new Assessment();
                Ui.Facade.Save(assessment);
                Ui.Facade.Save(new AssessmentData(assessment, "G" + number, "Handelsrecht " + number, ""));
                return assessment;
            });
            AccountDepreciation = ProgramSteps.Save(() =>
            {
                var account = new MainAccount(Chart.Class);
                Ui.Facade.Save(account);
                Ui.Facade.Save(new AccountData(account, "4830", "Abschreibungen", "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
                return account;
            });
            Proceeding = createProceeding(this);
            Assert.IsNotNull(Proceeding, "Kein Verfahren angelegt:\n" + ProgramWithDatabase.Failure);
        }

        private AssetSteps(AssetSteps client, string proceedingNumber)
        {
            Chart = client.Chart;
            Assessment = client.Assessment;
            AccountDepreciation = client.AccountDepreciation;
            Proceeding = PreferencesSteps.CreateProceeding(proceedingNumber, AccountDepreciation);
        }

        public IMainAccount AccountDepreciation { get; }

        public Assessment Assessment { get; }

        public Chart Chart { get; }

        public IProceeding Proceeding { get; }

        public IAccountConfiguration Configuration(AccountConfigurationType type) =>
            Ui.Run(() => Proceeding.GetAvailableAccountConfigurations().Single(c => c.ConfigurationType == type));

        /// <summary>
        /// The client of the number with its proceeding; without a proceeding number the creator
        /// gives its own ("01").
        /// </summary>
        public static AssetSteps Create(string number, string proceedingNumber = "") => new AssetSteps(number, steps => Ui.Run(() =>
        {
            var creator = ProgramSteps.Get<IPluginProceedingCreator>();
            creator.ProceedingNumber = proceedingNumber;
            try
            {
                return creator.Create(steps.AccountDepreciation);
            }
            finally
            {
                creator.ProceedingNumber = string.Empty;
            }
        }));

        /// <summary>
        /// The client of the number with a proceeding "V" + number that the user creates in the
        /// preferences (System > Einstellungen > Anlagenbuchhaltung, the tree's "Verfahren
        /// anlegen...").
        /// </summary>
        public static AssetSteps CreateInPreferences(string number) => new AssetSteps(number, steps => PreferencesSteps.CreateProceeding("V" + number, steps.AccountDepreciation));

        /// <summary>
        /// Another proceeding of the client, created in the preferences.
        /// </summary>
        public AssetSteps CreateProceedingInPreferences(string number) => new AssetSteps(this, number);

        /// <summary>
        /// An asset of the proceeding whose acquisition of the amount is booked on the day from
        /// the bank (unless not to be booked yet), with a depreciation basis in the assessment by
        /// the working function.
        /// </summary>
        public IAssessmentItem CreateAsset(string number, decimal amount, DateTime acquired, string pluginId, short periods, short rate, bool booked = true)
        {
            var asset = ProgramSteps.Save(() => ProgramSteps.Get<IPluginAssessmentItemCreation>().CreateAssessmentItem(Proceeding, null, number,
                "Anlage " + number, "", Proceeding.AccountTypeDegreeDouble.GetAvailableAccountClasses().First(), ContainerType.Main, false));
            if (booked)
            {
                BookAcquisition(asset, amount, acquired);
            }
            ProgramSteps.Save(() =>
            {
                var configuration = Configuration(AccountConfigurationType.Depreciation);
                var function = configuration.GetAvailableFunctionConfigurations().FirstOrDefault(f => f.PluginId == pluginId);
                if (function == null)
                {
                    function = new FunctionConfiguration(configuration, MicroKernel.Singleton.GetPlugins<IPluginWorkingFunction>().Single(w => w.PluginId == pluginId));
                    Ui.Facade.Save(function);
                    Ui.Facade.Save(new FunctionConfigurationData(function, function.WorkingFunction.Name));
                }
                var basis = new ChangeInValueBase(new AssessmentItemAssessmentSchemaLink(asset, Assessment));
                Ui.Facade.Save(basis);
                Ui.Facade.Save(new ChangeInValueBaseData(basis, function, acquired, periods, amount, rate, string.Empty));
            });
            return asset;
        }

        /// <summary>
        /// The acquisition of the asset: the amount booked on the day from the bank onto its
        /// account and the acquisitions' internal account (as the booking window adds it).
        /// </summary>
        public void BookAcquisition(IAssessmentItem asset, decimal amount, DateTime acquired)
        {
            var user = Ui.Auth.Current;
            var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
            circle.Add(new AccountingCircleData(acquired, acquired, "Z" + asset.Number, "Zugang " + asset.Number, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Chart.Unit, amount);
            row.Add(AccountingSide.Debit, asset.MainAccount);
            row.Add(AccountingSide.Debit, Configuration(AccountConfigurationType.Acquisition).AccountDegreeInternal);
            row.Add(AccountingSide.Credit, Chart.Bank);
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);
        }

        /// <summary>
        /// A row schema made in the report management window: a row "11" below its top row "1"
        /// (Soll), linked to the asset accounts of the proceeding.
        /// </summary>
        public IRowSchema CreateRowSchema()
        {
            var form = MappingSteps.OpenManagement();
            try
            {
                var schema = MappingData.CreateRowSchema(form, "Z" + Chart.Client.Number, "Anlagenspiegel");
                var row = MappingData.CreateRow(form, Ui.Run(() => schema.GetAvailableRootRows().First()), "11", "Maschinen");
                var accounts = Ui.Run(() => Proceeding.GetAvailableAssessmentItems().Select(asset => asset.MainAccount).ToArray());
                MappingSteps.Create<FormCreateLinks>(form, "Create/Link ...", dialog =>
                {
                    dialog.RowSchema = schema;
                    dialog.Row = row;
                    Ui.Find<ControlNavigator>(dialog, "_navigator").MandatoryClient = Chart.Client;
                    foreach (var account in accounts)
                    {
                        MappingSteps.CheckAccount(dialog, account);
                    }
                });
                MappingSteps.Created(() => row.GetAvailableLinks().Count() == accounts.Length ? row : null);
                return schema;
            }
            finally
            {
                MappingSteps.Close(form);
            }
        }

        /// <summary>
        /// The invoice of an asset to be activated: an open item of the number on the monitoring
        /// account of the acquisitions, its amount booked on the day against the bank.
        /// </summary>
        public IOpenItemAccount BookInvoice(string number, decimal amount, DateTime date)
        {
            var monitoring = Ui.Run(() => Configuration(AccountConfigurationType.Acquisition).AccountContra);
            var openItem = ProgramSteps.Save(() => ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(monitoring, number, "Rechnung " + number, "", date));
            var user = Ui.Auth.Current;
            var circle = new AccountingCircle(Chart.Unit, null, Chart.DocumentType, user);
            circle.Add(new AccountingCircleData(date, date, number, "Rechnung " + number, string.Empty, user));
            var row = new AccountingCircleRow(circle, amount, Chart.Unit, amount);
            row.Add(AccountingSide.Debit, monitoring);
            row.Add(AccountingSide.Debit, openItem);
            row.Add(AccountingSide.Credit, Chart.Bank);
            circle.Add(row);
            ProgramSteps.TransactionData.Book(circle);
            return openItem;
        }

        /// <summary>
        /// The projected circles of the client in the assessment in the year, as the reports read
        /// the dynamic data through the kernel's facade.
        /// </summary>
        public AccountingCircle[] ReadProjected(int year)
        {
            var query = new QueryByDateFieldParameter(Chart.Client, Assessment, TransactionDataEnum.Dynamic, new DateTime(year, 1, 1), new DateTime(year, 12, 31));
            return ProgramSteps.TransactionData.GetAccountingCircles(query).GetResults(query).OrderBy(c => c.AccountingDate).ToArray();
        }
    }
}
