using System.Collections.Generic;
using System.Linq;
using System.Text;
using BellaZo.MelnoFen.ServicePrintDymoLabel;
using BellaZo.Tests.Shared;
using Dymo;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// A label printed (286) by the running program's label service on the Dymo stand-in's
    /// printer, which records it. The preview (Ctrl held) cannot be asked for here: no key is held
    /// under Xvfb.
    /// </summary>
    [TestClass]
    public class DymoLabelPrintTest
    {
        [TestMethod]
        public void Print_PrintsOneLabelWithTheFieldsSet()
        {
            var service = MicroKernel.Singleton.GetPlugin<PluginServicePrintDymoLabel>();
            var printed = DymoLabelSoftware.Jobs.Count;

            Ui.Run(() => service.Print(Encoding.UTF8.GetBytes("<DieCutLabel/>"), new Dictionary<string, string> { { "Konto", "4711" }, { "Betrag", "100,00" } }));

            Ui.WaitUntil(() => DymoLabelSoftware.Jobs.Count > printed, "Druck des Etiketts");
            StringAssert.Matches(DymoLabelSoftware.Jobs.Last(), new System.Text.RegularExpressions.Regex(@"^Druck 1x .+\.label: Konto=4711; Betrag=100,00$"));
        }
    }
}
