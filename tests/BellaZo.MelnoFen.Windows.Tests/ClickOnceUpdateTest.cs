using System.IO;
using System.Windows.Forms;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The update check (256) of the running program through its menu entry, against version.txt
    /// in the update folder. ClickOnce itself cannot run here (the program is never network
    /// deployed), so the accepted update takes the setup path: the setup is downloaded where the
    /// user chose, and the user keeps the program running instead of installing.
    /// </summary>
    [TestClass]
    public class ClickOnceUpdateTest
    {
        [TestMethod]
        public void MenuEntry_AskedForTheNewerVersion_DownloadsItsSetup()
        {
            var version = UpdateFolder.PublishNewerVersion();
            File.WriteAllText(Path.Combine(UpdateFolder.Deployment, "BellaZo." + version + ".msi"), "setup " + version);
            var destination = UpdateFolder.Destination("BellaZo." + version + ".msi");

            Ui.ClickMenu(Ui.MenuOf("ClickOnce Update"), "ClickOnce Update");
            UserSteps.Answer("Programmaktualisierung", DialogResult.Yes);
            UserSteps.SaveAs(destination);
            UserSteps.Answer("BellaZo unterbrechen", DialogResult.No);

            Assert.AreEqual("setup " + version, File.ReadAllText(destination));
        }
    }
}
