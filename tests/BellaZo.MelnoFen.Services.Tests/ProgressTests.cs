using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.MelnoFen.Lib;
using BellaZo.MelnoFen.ShowProgress;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.MelnoFen.Services.Tests
{
    /// <summary>
    /// The progress window (131) of the running program.
    /// </summary>
    [TestClass]
    public class ProgressTests
    {
        [TestCleanup]
        public void CloseWindows() => ServiceSteps.CloseWindows();

        /// <summary>
        /// Jobs handed to the progress service (as the update hands its download) show in one
        /// window, which opens on the first; closed, it shows them again from the menu.
        /// </summary>
        [TestMethod]
        public void Add_ShowsTheJobsInOneProgressWindow_AndTheMenuShowsThemAgain()
        {
            Func<string, IJob> Job = title =>
            {
                var job = new Mock<IJob>();
                job.Setup(j => j.Title).Returns(title);
                job.Setup(j => j.Start).Returns(DateTime.Now);
                return job.Object;
            };
            Func<Control, IJob[]> Shown = null;
            Shown = control => control.Controls.Cast<Control>().SelectMany(c => c is ControlJobProgress job ? new[] { job.Job } : Shown(c)).ToArray();
            var progress = MicroKernel.Singleton.GetPlugin<IPluginProgress>();
            var jobs = new[] { Job("Import"), Job("Export") };

            var first = Ui.Run(() =>
            {
                progress.Add(jobs[0]);
                progress.Add(jobs[1]);
                var forms = ProgramWithDatabase.Main.MdiChildren.OfType<FormProgress>().ToArray();
                var shown = forms.Select(Shown).ToArray();
                forms.Single().Close();
                return shown.Single();
            });
            var again = ServiceSteps.Open<FormProgress>("System", "Fortschrittsanzeige");

            CollectionAssert.AreEquivalent(jobs, first);
            CollectionAssert.AreEquivalent(jobs, Ui.Run(() => Shown(again)));
        }
    }
}
