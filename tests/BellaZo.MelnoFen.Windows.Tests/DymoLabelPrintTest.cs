using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BellaZo.MelnoFen.ServicePrintDymoLabel;
using Dymo;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// A label printed (286) on the Dymo stand-in's printer, which records it. The preview (Ctrl
    /// held) cannot be asked for here: no key is held under Xvfb.
    /// </summary>
    [TestClass]
    public class DymoLabelPrintTest
    {
        [TestMethod]
        public void Print_PrintsOneLabelWithTheFieldsSet()
        {
            var plugin = new PluginServicePrintDymoLabel();
            plugin.Init();
            var printed = DymoLabelSoftware.Jobs.Count;

            plugin.Print(Encoding.UTF8.GetBytes("<DieCutLabel/>"), new Dictionary<string, string> { { "Konto", "4711" }, { "Betrag", "100,00" } });

            var until = DateTime.Now.AddSeconds(10);
            while (DymoLabelSoftware.Jobs.Count == printed && DateTime.Now < until)
            {
                Thread.Sleep(50);
            }

            StringAssert.Matches(DymoLabelSoftware.Jobs.Last(), new System.Text.RegularExpressions.Regex(@"^Druck 1x .+\.label: Konto=4711; Betrag=100,00$"));
        }
    }
}
