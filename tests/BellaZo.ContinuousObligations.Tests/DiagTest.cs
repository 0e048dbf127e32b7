using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.ContinuousObligations.Tests
{
    [TestClass]
    public class DiagTest
    {
        [TestMethod]
        public void Diag()
        {
            var chart = ProgramSteps.CreateChart("201", "M{NNNN}");
            var circle = ObligationSteps.BookCircle(chart, new DateTime(2025, 12, 15), 80m, "Miete");
            var s = Ui.Run(() =>
            {
                var menu = new ContextMenuStrip();
                var context = new Context { Category = ContextFunctionCategory.Report };
                context.ToolStrip = menu;
                context.Add(circle);
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == ObligationSteps.CREATE_FROM_TEMPLATE).PerformClick();
                return string.Join("|", context.GetContextFunctions().Select(f => { try { return f.Caption + "=" + f.Enabled; } catch (Exception e) { return f.GetType().Name + "!" + e.Message; } })) + "\nITEMS " + string.Join("|", menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            });
            Assert.Fail(s);
        }
    }
}
