using System.Linq;
using System.Windows.Forms;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
namespace BellaZo.Budget.Tests
{
    internal static class Diag
    {
        public static string Open()
        {
            try { Ui.Run(() => BellaZo.Base.Tests.ProgramSteps.Get<BellaZo.Budget.Management.PluginManagement>().Show()); return "ok"; }
            catch (System.Exception ex) { return ex.ToString(); }
        }
    }
    [TestClass]
    public class DiagTest
    {
        [TestMethod]
        public void Menu()
        {
            var s = Ui.Run(() => string.Join("\n", ProgramWithDatabase.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text + ": " + string.Join(", ", i.DropDownItems.OfType<ToolStripItem>().Select(d => d.Text + (d.Enabled ? "" : "(x)"))))));
            Assert.Fail(s + "\n" + Diag.Open());
        }
    }
}
