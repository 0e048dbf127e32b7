using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowProgress;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using MelnoFen.Kernel.Classes;
using Moq;
using static BellaZo.MelnoFen.Services.Tests.ProgramRun;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The progress window (131) of the running program: jobs handed to it show in one window,
    /// which opens on the first.
    /// </summary>
    [TestClass]
    public class ProgressTests
    {
        [TestMethod]
        public void Add_ShowsEveryJobInOneProgressWindow()
        {
            Func<string, IJob> Job = title =>
            {
                var job = new Mock<IJob>();
                job.Setup(j => j.Title).Returns(title);
                job.Setup(j => j.Start).Returns(DateTime.Now);
                return job.Object;
            };
            Func<Control, ControlJobProgress[]> Find = null;
            Find = control => control.Controls.Cast<Control>()
                .SelectMany(c => c is ControlJobProgress job ? new[] { job } : Find(c))
                .ToArray();
            var plugin = MicroKernel.Singleton.GetPlugin<PluginShowProgress>();
            var first = Job("Import");
            var second = Job("Export");

            var shown = Ui(() =>
            {
                plugin.Add(first);
                plugin.Add(second);
                var form = plugin.GetForms().Single();
                var jobs = Find(form).Select(c => c.Job).ToArray();
                form.Close();
                return jobs;
            });

            CollectionAssert.AreEquivalent(new[] { first, second }, shown);
            Assert.ThrowsException<ArgumentException>(() => Ui(() => plugin.Add(first)));
        }
    }
}
