using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.CreateMandatoryClient;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The new client (355), offered by 342 at the first login on a database without clients.
    /// </summary>
    [TestClass]
    public class CreateMandatoryClientTest
    {
        /// <summary>
        /// 342: the administrator's first login on the new database, which holds no client, opens
        /// the dialog of the new client.
        /// </summary>
        [TestMethod]
        public void FirstLogin_WithoutClients_OffersTheNewClient()
        {
            Assert.AreEqual(nameof(FormCreateMandatoryClient), ProgramWithDatabase.OpenedAfterLogin);
        }

        /// <summary>
        /// 355: a client created in its dialog with the SKR04 chart for a GmbH holds the chart of
        /// the template: its account types and the accounts of the rows for every legal form or
        /// for a GmbH, a split account where the template says so.
        /// </summary>
        [TestMethod]
        public void Create_FromTheSkr04Template_HoldsTheTemplatesChart()
        {
            Ui.Post(() => ProgramSteps.Get<IPluginAssistentSupporter>().Support());
            MasterDataSteps.Confirm<FormCreateMandatoryClient>(form =>
            {
                var numberNameDescription = MasterDataSteps.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription");
                numberNameDescription.DisplayNumber = "401";
                numberNameDescription.DisplayName = "Vorlage GmbH";
                MasterDataSteps.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxLegalForm").SelectedIndex = 0;
                MasterDataSteps.Find<ComboBoxVisibleUniqueObjectExtended>(form, "_comboBoxChartsOfAccounts").SelectedIndex = 0;
            });
            MasterDataSteps.Answer("Mandant aus Vorlage anlegen", DialogResult.OK);

            var expected = File.ReadAllLines(Path.Combine(ProgramFolder.Path, "..", "355_BellaZoBaseCreateMandatoryClient", "src", "Resources", "SKR04.csv"))
                .Skip(1).Select(r => r.Split(';')).Where(f => f[6] == "" || f[6].Split(',').Contains("GmbH")).Select(f => f[0] + " " + f[1]).OrderBy(a => a).ToArray();
            var read = Ui.Run(() =>
            {
                var client = Ui.Facade.GetAvailable<IMandatoryClient>().Single(c => c.Number == "401");
                return (types: client.GetAvailableAccountTypes().Where(t => t.IsMainType()).Select(t => t.Number).OrderBy(n => n).ToArray(),
                    accounts: client.GetAvailableAccounts().Select(a => a.Type.Number + " " + a.Number).OrderBy(a => a).ToArray(),
                    split: client.GetAvailableAccounts().OfType<IMainAccount>().Where(a => a.Split).Select(a => a.Number + " " + a.Category).ToArray());
            });
            CollectionAssert.AreEqual(new[] { "10", "20", "30", "31", "33" }, read.types);
            CollectionAssert.AreEqual(expected, read.accounts);
            CollectionAssert.AreEqual(new[] { "0520 Asset" }, read.split);
        }
    }
}
