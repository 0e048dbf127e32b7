using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.GARVALIA.Contract;
using BellaZo.GARVALIA.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using C1.Win.C1FlexGrid;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.GARVALIA.Tests
{
    /// <summary>
    /// The fixed-asset jobs through the started program: the proceeding creator, the
    /// depreciation of assets offered as projected circles (working functions 187/182, supplier
    /// 161, balances 157, data source 159), the book veto, the deletion vetoes and the service of
    /// asset lists for the Excel add-in.
    /// </summary>
    [TestClass]
    public class AssetJobsTest
    {
        private const string LINEAR = "d75016eb-7cef-4000-a6ac-aad558c9ef2c";
        private const string GEOMETRIC = "0f12aaac-2672-4f7d-ae22-06be851bc939";

        /// <summary>
        /// 198: a proceeding "01" with its document type, three account types numbered after the
        /// abbreviation, the four account configurations and the default depreciation function,
        /// stored in the GARVALIA tables.
        /// </summary>
        [TestMethod]
        public void Create_MakesTheProceedingWithItsAccountTypesAndConfigurations()
        {
            var steps = AssetSteps.Create("2510");
            var proceeding = steps.Proceeding;

            var read = Ui.Run(() => proceeding.Number + " " + proceeding.Name + "; " + proceeding.DocumentType.GetLast().Pattern + "; "
                + string.Join(", ", steps.Chart.Client.GetAvailableAccountTypes().Where(t => t.Number.StartsWith("AV-")).Select(t => t.Number).OrderBy(n => n)) + "; "
                + string.Join(", ", proceeding.GetAvailableAccountConfigurations().OrderBy(c => c.AccountDegreeInternal.Number)
                    .Select(c => c.AccountDegreeInternal.Number + " " + c.ConfigurationType)) + "; "
                + string.Join(", ", steps.Configuration(AccountConfigurationType.Depreciation).GetAvailableFunctionConfigurations().Select(f => f.Name)));

            Assert.AreEqual("01 Anlagenbuchhaltung; AV-{YYYY}; AV-100, AV-101, AV-101 OP, AV-102; 100 Acquisition, 200 Retirement, 400 Appreciation, 500 Depreciation; "
                + "Lineare Abschreibung (volle Beträge)", read);
            Assert.AreEqual(4, ProgramWithDatabase.Database.Query("SELECT 1 FROM garvalia_account_configuration WHERE proceeding = " + Ui.Run(() => ((IIdObject)proceeding).Id)).Count);
        }

        /// <summary>
        /// An asset of 1,000 depreciated linearly over 3 periods from January: the report of the
        /// projected circles shows 333.33, 333.33 and 333.34 at the month ends, rounded
        /// cumulatively, each from the depreciation account to the asset.
        /// </summary>
        [TestMethod]
        public void LinearDepreciation_ShowsThreeProjectedCirclesInTheReport()
        {
            var steps = AssetSteps.Create("2511");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR);
            var asset = steps.CreateAsset("L1", 1000m, new DateTime(2024, 1, 15), LINEAR, 3, 0);

            var circles = steps.ReadProjected(2024);
            Task.Run(() => ProgramSteps.Get<IPluginReportAccountingCircles>().ShowAsync(circles, "Abschreibungen 2511")).Wait();
            var form = Ui.WaitForForm(f => f is FormAccountingCircle && f.Text == "Abschreibungen 2511", () => ProgramWithDatabase.Failure);
            try
            {
                CollectionAssert.AreEqual(new[]
                {
                    "31.01.2024 4830 333.33/", "31.01.2024 " + Ui.Run(() => asset.MainAccount.Number) + " /333.33",
                    "29.02.2024 4830 333.33/", "29.02.2024 " + Ui.Run(() => asset.MainAccount.Number) + " /333.33",
                    "31.03.2024 4830 333.34/", "31.03.2024 " + Ui.Run(() => asset.MainAccount.Number) + " /333.34",
                }, ReadRows(form));
            }
            finally
            {
                Ui.Run(form.Close);
            }
        }

        /// <summary>
        /// An asset of 1,000 depreciated geometric degressively at 15 %: twelve projected circles
        /// of 12.50 at the month ends of the year (150 a year).
        /// </summary>
        [TestMethod]
        public void GeometricDegressiveDepreciation_ProjectsTwelveMonthlyAmounts()
        {
            var steps = AssetSteps.Create("2512");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, GEOMETRIC);
            steps.CreateAsset("G1", 1000m, new DateTime(2024, 1, 10), GEOMETRIC, 12, 15);

            var circles = steps.ReadProjected(2024);

            CollectionAssert.AreEqual(Enumerable.Range(1, 12).Select(m => new DateTime(2024, m, 1).AddMonths(1).AddDays(-1).ToString("dd.MM.") + " 12.50").ToArray(),
                Ui.Run(() => circles.Select(c => c.AccountingDate.ToString("dd.MM.") + " " + c.GetAccountingRows().Sum(r => r.Amount).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).ToArray()));
        }

        /// <summary>
        /// Assets with a basis whose acquisition is not booked yet (one geometric degressive, one
        /// linear) project nothing beside the booked asset's twelve 12.50.
        /// </summary>
        [TestMethod]
        public void Depreciation_OfAssetsNotBookedYet_ProjectsOnlyTheBookedAsset()
        {
            var steps = AssetSteps.Create("2517");
            PreferencesSteps.ConfigureDepreciation(steps.Proceeding, LINEAR, GEOMETRIC);
            steps.CreateAsset("G1", 1000m, new DateTime(2024, 1, 10), GEOMETRIC, 12, 15);
            steps.CreateAsset("G2", 500m, new DateTime(2024, 1, 10), GEOMETRIC, 12, 15, false);
            steps.CreateAsset("L2", 500m, new DateTime(2024, 1, 10), LINEAR, 3, 0, false);

            var circles = steps.ReadProjected(2024);

            Assert.AreEqual("12 150.00", Ui.Run(() => circles.Length + " " + circles.Sum(c => c.GetAccountingRows().Sum(r => r.Amount)).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 157: the balances of an asset in the assessment: its acquisition on its main account.
        /// </summary>
        [TestMethod]
        public void BalancesSupplier_GivesTheBookedBalanceOfTheAsset()
        {
            var steps = AssetSteps.Create("2513");
            var asset = steps.CreateAsset("B1", 800m, new DateTime(2024, 2, 1), LINEAR, 10, 0);

            var balances = Ui.Run(() => ProgramSteps.Get<IPluginBalancesSupplier>().GetFullBalances(asset, steps.Assessment).ToList());

            Assert.AreEqual(800m, balances.Sum(b => b.Aggregate));
        }

        /// <summary>
        /// 196: a circle in an assessment whose accounts no proceeding of the client configures
        /// asks before it is booked; one on a configured account passes.
        /// </summary>
        [TestMethod]
        public void BookVeto_AsksForCirclesOnAccountsNoProceedingConfigures()
        {
            var steps = AssetSteps.Create("2514");
            var veto = MicroKernel.Singleton.GetPlugins<IPluginBookVeto>().Single(v => v.GetType().FullName == "BellaZo.GARVALIA.PluginBookVeto.PluginBookVeto");
            Func<IAccount, AccountingCircle> circle = account =>
            {
                var user = Ui.Auth.Current;
                var c = new AccountingCircle(steps.Chart.Unit, steps.Assessment, steps.Chart.DocumentType, user);
                c.Add(new AccountingCircleData(new DateTime(2024, 3, 1), new DateTime(2024, 3, 1), "V1", "Veto", string.Empty, user));
                c.Add(AccountingSide.Debit, (IMainAccount)account, steps.Chart.Revenue, 10m);
                return c;
            };

            var unconfigured = Ui.Run(() => veto.Check(circle(steps.Chart.Bank)));
            var configured = Ui.Run(() => veto.Check(circle(steps.AccountDepreciation)));

            Assert.AreEqual(BookVetoResultEnum.AskToContinue, unconfigured.Result);
            StringAssert.Contains(unconfigured.MessageText, "Handelsrecht 2514");
            Assert.AreEqual(BookVetoResultEnum.Ok, configured.Result);
        }

        /// <summary>
        /// 173-175: an internal account, an account type and the document type of a proceeding
        /// can't be deleted while the proceeding uses them.
        /// </summary>
        [TestMethod]
        public void DeletionConfirmers_RefuseWhatAProceedingUses()
        {
            var steps = AssetSteps.Create("2515");
            Func<Type, object, string> veto = (type, obj) => Ui.Run(() => string.Join(" ", MicroKernel.Singleton.GetPlugins<IPluginDeletionConfirmer>()
                .Where(c => c.Handle(type)).Select(c => c.CanDelete(obj)).Where(r => !r.CanDelete).Select(r => r.Message)));

            StringAssert.Contains(veto(typeof(IAccount), steps.Configuration(AccountConfigurationType.Retirement).AccountDegreeInternal), "Verfahren der Anlagenbuchhaltung");
            StringAssert.Contains(veto(typeof(IAccountType), steps.Proceeding.AccountTypeDegreeDouble), "Verfahren der Anlagenbuchhaltung");
            StringAssert.Contains(veto(typeof(IDocumentType), steps.Proceeding.DocumentType), "Verfahren der Anlagenbuchhaltung");
            Assert.AreEqual(string.Empty, veto(typeof(IAccount), steps.Chart.Bank));
        }

        /// <summary>
        /// 173: an open item on the monitoring account, which no proceeding configures, may be
        /// deleted.
        /// </summary>
        [TestMethod]
        public void DeletionConfirmerAccount_LetsAnUnusedOpenItemBeDeleted()
        {
            var steps = AssetSteps.Create("2518");
            var monitoring = Ui.Run(() => steps.Configuration(AccountConfigurationType.Acquisition).AccountContra);
            var openItem = ProgramSteps.Save(() => ProgramSteps.Get<IPluginServiceCreateOpenItem>().CreateOpenItem(monitoring, "R2518", "Rechnung R2518", "", new DateTime(2024, 5, 1)));

            Assert.AreEqual(string.Empty, Ui.Run(() => string.Join(" ", MicroKernel.Singleton.GetPlugins<IPluginDeletionConfirmer>()
                .Where(c => c.Handle(typeof(IAccount))).Select(c => c.CanDelete(openItem)).Where(r => !r.CanDelete).Select(r => r.Message))));
        }

        /// <summary>
        /// 200: the Excel add-in's list of a proceeding's assets by number prefix, with number,
        /// name and tags, and an asset's description.
        /// </summary>
        [TestMethod]
        public void ServiceWcf_ListsTheAssetsOfAProceeding()
        {
            var steps = AssetSteps.Create("2516", "W2516");
            steps.CreateAsset("W1", 500m, new DateTime(2024, 4, 1), LINEAR, 5, 0);
            var service = MicroKernel.Singleton.GetPlugins<IPluginWcfService>().OfType<IGarvaliaServiceWcf>().Single();

            var items = Ui.Run(() => service.GetAssessmentItems("W2516", "W", new DateTime(1899, 12, 30)));

            Assert.AreEqual("W1 Anlage W1 ", string.Join("; ", items.Select(t => t.Item1 + " " + t.Item2 + " " + t.Item3)));
            Assert.IsTrue(Ui.Run(() => service.IsAllowed()));
        }

        /// <summary>
        /// The rows of the circle list: date, account, debit/credit with cents.
        /// </summary>
        private static string[] ReadRows(Form form)
        {
            Ui.WaitUntil(() => Read(form).Any(), "Zeilen der Liste");
            return Read(form);
        }

        private static string[] Read(Form form) => Ui.Run(() =>
        {
            var grid = Ui.Find<C1FlexGrid>(form, "_grid");
            Func<int, string, string> cell = (r, column) =>
            {
                var value = grid[r, grid.Cols[column].Index];
                return value is decimal amount ? amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)
                    : value is DateTime date ? date.ToString("dd.MM.yyyy") : grid.GetDataDisplay(r, grid.Cols[column].Index);
            };
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Where(r => grid.Rows[r].UserData != null)
                .Select(r => cell(r, "ColumnAccountingDate") + " " + cell(r, "ColumnAccountNumber") + " " + cell(r, "ColumnDebit") + "/" + cell(r, "ColumnCredit"))
                .ToArray();
        }, form);
    }
}
