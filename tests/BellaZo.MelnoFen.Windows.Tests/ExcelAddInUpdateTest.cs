using System.IO;
using System.Windows.Forms;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The download of the Excel add-in (265) through the running program's menu entry, of the
    /// version in the update folder; no Excel runs here to be closed first.
    /// </summary>
    [TestClass]
    public class ExcelAddInUpdateTest
    {
        [TestMethod]
        public void MenuEntry_SavesTheAddInOfTheDeployedVersionWhereTheUserChose()
        {
            var version = UpdateFolder.PublishNewerVersion();
            var published = Path.Combine(UpdateFolder.Deployment, "ExcelAddIn." + version, "BellaZo.xll");
            Directory.CreateDirectory(Path.GetDirectoryName(published));
            File.WriteAllText(published, "add-in " + version);
            var destination = UpdateFolder.Destination("BellaZo.xll");

            Ui.ClickMenu(Ui.MenuOf("ExcelAddIn 32 Bit"), "ExcelAddIn 32 Bit");
            UserSteps.SaveAs(destination);
            // The message that the download is done.
            UserSteps.Answer("ExcelAddIn 32 Bit", DialogResult.OK);

            Assert.AreEqual("add-in " + version, File.ReadAllText(destination));
        }
    }
}
