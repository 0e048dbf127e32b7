using System.Collections;
using System.IO;
using BellaZo.MelnoFen.ExcelAddInUpdate;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// The download of the Excel add-in (265) of the version in the update folder; no Excel runs
    /// here to be closed first.
    /// </summary>
    [TestClass]
    public class ExcelAddInUpdateTest
    {
        [TestMethod]
        public void Download_SavesTheAddInOfTheDeployedVersionWhereTheUserChose()
        {
            var version = UpdateFolder.PublishNewerVersion();
            var published = Path.Combine(UpdateFolder.Deployment, "ExcelAddIn." + version, "BellaZo.xll");
            Directory.CreateDirectory(Path.GetDirectoryName(published));
            File.WriteAllText(published, "add-in " + version);
            var destination = Path.Combine(Path.GetTempPath(), "bellazo-windows-tests", "BellaZo.xll");
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Delete(destination);
            var plugin = new PluginExcelAddIn32Update { PluginMdi = Mock.Of<IPluginMdi>(), PluginMenu = Mock.Of<IPluginMenu>() };

            var done = false;
            var saveAs = Dialogs.SaveAs(destination);

            var dialogs = Dialogs.Run(() => plugin.Call(new ArrayList()), form =>
            {
                // The message that the download is done.
                done |= form.Text == "ExcelAddIn 32 Bit";
                saveAs(form);
            }, () => done);

            Assert.IsTrue(done, string.Join(", ", dialogs));
            Assert.AreEqual("add-in " + version, File.ReadAllText(destination));
        }
    }
}
