using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// The services of the accounting core as the kernel loaded them. The build holds no book
    /// pipes, vetoes, tag providers or drop solvers: stand-ins of those are held beside the
    /// kernel's plugins.
    /// </summary>
    [TestClass]
    public class ServicesTest
    {
        /// <summary>
        /// 346: a booked circle runs through the pipes that handle it, in the order of their rank,
        /// as the booking form runs them after booking.
        /// </summary>
        [TestMethod]
        public void InvokePipes_RunsTheHandlingPipesByRank()
        {
            var chart = ProgramSteps.CreateChart("150");
            var circle = chart.CreateCircle(new DateTime(2024, 3, 15), 119m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            var order = new List<string>();
            Func<string, bool, Mock<IPluginBookPipe>> createPipe = (rank, handles) =>
            {
                var pipe = new Mock<IPluginBookPipe>();
                pipe.Setup(p => p.Rank).Returns(rank);
                pipe.Setup(p => p.Handle(circle)).Returns(handles);
                pipe.Setup(p => p.Pipe(circle)).Callback(() => order.Add(rank));
                return pipe;
            };

            ProgramWithDatabase.WithPlugins(() => ProgramSteps.Get<IPluginBookPipeInvoker>().InvokePipes(circle),
                createPipe("b", true).Object, createPipe("a", true).Object, createPipe("0", false).Object);

            CollectionAssert.AreEqual(new[] { "a", "b" }, order);
        }

        /// <summary>
        /// 346: a circle that is not booked yet is handed to no pipe.
        /// </summary>
        [TestMethod]
        public void InvokePipes_RefusesACircleNotBooked()
        {
            var chart = ProgramSteps.CreateChart("151");
            var pipe = new Mock<IPluginBookPipe>();

            ProgramWithDatabase.WithPlugins(() => Assert.ThrowsException<ArgumentException>(() =>
                ProgramSteps.Get<IPluginBookPipeInvoker>().InvokePipes(chart.CreateCircle(new DateTime(2024, 3, 15), 119m, "Rechnung"))), pipe.Object);

            pipe.Verify(p => p.Pipe(It.IsAny<AccountingCircle>()), Times.Never);
        }

        /// <summary>
        /// 348: the silent check gathers the answers of all vetoes: one veto, with its accounts, is
        /// a veto of the whole check.
        /// </summary>
        [TestMethod]
        public void CheckSilent_GathersTheVetoesOfAllPlugins()
        {
            var chart = ProgramSteps.CreateChart("152");
            var veto = new BookVetoResult { Result = BookVetoResultEnum.Veto, SolutionName = "Zahlungsverkehr" };
            veto.AddExistsVeto(chart.Bank);
            BookVetoInvokerResult result = null;

            ProgramWithDatabase.WithPlugins(() => result = ProgramSteps.Get<IPluginBookVetoInvoker>().CheckSilent(new IAccount[] { chart.Bank, chart.Revenue }, null),
                StandIns.Veto(new BookVetoResult()), StandIns.Veto(veto));

            Assert.IsTrue(result.ExistsVeto);
            Assert.AreEqual(BookVetoCheckEnum.ACCOUNTS, result.Action);
            CollectionAssert.AreEqual(new IAccount[] { chart.Bank }, result.AccountsExistsVeto.ToArray());
        }

        /// <summary>
        /// 348: a hint without a veto asks the user on the UI thread whether to go on, showing the
        /// hint's text; the answer Yes lets the check go on.
        /// </summary>
        [TestMethod]
        public void Check_AHint_AsksWhetherToGoOn()
        {
            var chart = ProgramSteps.CreateChart("153");
            var hint = new BookVetoResult { Result = BookVetoResultEnum.AskToContinue, SolutionName = "Zahlungsverkehr", MessageText = "Offene Zahlung auf 1200." };
            BookVetoInvokerResult result = null;
            var text = string.Empty;

            ProgramWithDatabase.WithPlugins(() =>
            {
                Ui.Post(() => result = ProgramSteps.Get<IPluginBookVetoInvoker>().Check(new IAccount[] { chart.Bank }, null));
                var question = Ui.WaitForForm(f => f.Text == "Konten prüfen", () => ProgramWithDatabase.Failure);
                Ui.Run(() =>
                {
                    text = question.Controls.OfType<TextBox>().Single().Text;
                    question.DialogResult = DialogResult.Yes;
                }, question);
                Ui.WaitUntil(() => result != null, "Prüfung der Konten");
            }, StandIns.Veto(hint));

            Assert.IsFalse(result.NotContinue);
            StringAssert.Contains(text, "Zahlungsverkehr:\r\nOffene Zahlung auf 1200.");
        }

        /// <summary>
        /// 358: every new control that shows amounts gets the default accounting unit of the
        /// database.
        /// </summary>
        [TestMethod]
        public void NewControl_GetsTheDefaultAccountingUnit()
        {
            var control = new Mock<ControlStandard> { CallBase = true }.As<IControlDefaultAccountingUnit>();

            Ui.Run(() => ((ControlStandard)control.Object).Dispose());

            control.VerifySet(c => c.DefaultAccountingUnit = It.Is<IAccountingUnit>(u => u.IsDefault && u.Number == "EUR"));
        }

        /// <summary>
        /// 127: every new control that takes circles by drag and drop gets the plugins that solve
        /// such drops.
        /// </summary>
        [TestMethod]
        public void NewControl_GetsTheDragDropSolvers()
        {
            var solver = new Mock<IPluginDragDropToAccountingCircleSolver>().Object;
            var control = new Mock<ControlStandard> { CallBase = true }.As<IControlDragDropToAccountingCircle>();

            ProgramWithDatabase.WithPlugins(() => Ui.Run(() => ((ControlStandard)control.Object).Dispose()), solver);

            // Beside the solvers the program loads (113's link of a dropped document).
            control.Verify(c => c.Set(It.Is<IPluginDragDropToAccountingCircleSolver[]>(s => s.Contains(solver))));
        }

        /// <summary>
        /// 399: the tag kinds of circles are the three of the booking and those of the providers.
        /// </summary>
        [TestMethod]
        public void GetTagsKindAndDescription_JoinsTheProvidersKinds()
        {
            var provider = new Mock<IPluginAccountingCircleTagProvider>();
            provider.Setup(p => p.GetTagsKindAndDescription()).Returns(new[] { Tuple.Create("Tag.Datev.Export", "Exportiert") });
            string[] kinds = null;

            ProgramWithDatabase.WithPlugins(() => kinds = ProgramSteps.Get<IPluginAccountingCircleTagCollector>().GetTagsKindAndDescription().Select(k => k.Item1).ToArray(), provider.Object);

            // The providers of other parts (in the whole build) add theirs.
            CollectionAssert.AreEqual(new[] { "Tag.AccountingRowAccount.Completion", "Tag.AccountingCircle.Checked.Successfully",
                "Tag.AccountingCircle.Checked.NotSuccessfully" }, kinds.Take(3).ToArray());
            CollectionAssert.Contains(kinds, "Tag.Datev.Export");
        }
    }

    /// <summary>
    /// Stand-ins of plugins that no part of the build holds.
    /// </summary>
    internal static class StandIns
    {
        /// <summary>
        /// A veto that answers every check of accounts with the answer.
        /// </summary>
        public static IPluginBookVeto Veto(BookVetoResult answer)
        {
            var veto = new Mock<IPluginBookVeto>();
            veto.Setup(v => v.Check(It.IsAny<IAccount[]>(), It.IsAny<Assessment>())).Returns(answer);
            return veto.Object;
        }
    }
}
