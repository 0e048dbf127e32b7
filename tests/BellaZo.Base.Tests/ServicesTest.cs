using System;
using System.Collections.Generic;
using System.Linq;
using BellaZo.Base.BookPipeInvoker;
using BellaZo.Base.BookVetoInvoker;
using BellaZo.Base.ControlStandardInitializationHelper;
using BellaZo.Base.DefaultAccountingUnitResolver;
using BellaZo.Base.Lib;
using BellaZo.Tests.Shared;
using BellaZo.MelnoFen.Lib;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class ServicesTest
    {
        /// <summary>
        /// 346: a booked circle runs through the pipes that handle it, in the order of their rank.
        /// </summary>
        [TestMethod]
        public void InvokePipes_RunsTheHandlingPipesByRank()
        {
            var circle = new AccountingCircle(7, new AccountingUnit(2) { Id = 1 }, null, new DocumentType(), BaseData.User, DateTime.Now);
            var order = new List<string>();
            Func<string, bool, Mock<IPluginBookPipe>> createPipe = (rank, handles) =>
            {
                var pipe = new Mock<IPluginBookPipe>();
                pipe.Setup(p => p.Rank).Returns(rank);
                pipe.Setup(p => p.Handle(It.IsAny<AccountingCircle>())).Returns(handles);
                pipe.Setup(p => p.Pipe(It.IsAny<AccountingCircle>())).Callback(() => order.Add(rank));
                return pipe;
            };
            var second = createPipe("b", true);
            var first = createPipe("a", true);
            var skipped = createPipe("0", false);
            var plugins = new JoinedPlugins(new PluginBookPipeInvoker(), second.Object, first.Object, skipped.Object);

            plugins.Get<IPluginBookPipeInvoker>().InvokePipes(circle);

            CollectionAssert.AreEqual(new[] { "a", "b" }, order);
            skipped.Verify(p => p.Pipe(It.IsAny<AccountingCircle>()), Times.Never);
        }

        /// <summary>
        /// 348: the silent check gathers the answers of all vetoes: one veto, with its accounts, is
        /// a veto of the whole check.
        /// </summary>
        [TestMethod]
        public void CheckSilent_GathersTheVetoesOfAllPlugins()
        {
            var account = new Mock<IAccount>().Object;
            var veto = new BookVetoResult { Result = BookVetoResultEnum.Veto, SolutionName = "Zahlungsverkehr" };
            veto.AddExistsVeto(account);
            Func<BookVetoResult, IPluginBookVeto> createVeto = answer =>
            {
                var plugin = new Mock<IPluginBookVeto>();
                plugin.Setup(v => v.Check(It.IsAny<IAccount[]>(), It.IsAny<Assessment>())).Returns(answer);
                return plugin.Object;
            };
            var plugins = new JoinedPlugins(new PluginBookVetoInvoker(), createVeto(new BookVetoResult()), createVeto(veto));

            var result = plugins.Get<IPluginBookVetoInvoker>().CheckSilent(new[] { account }, null);

            Assert.IsTrue(result.ExistsVeto);
            Assert.AreEqual(BookVetoCheckEnum.ACCOUNTS, result.Action);
            CollectionAssert.AreEqual(new[] { account }, result.AccountsExistsVeto.ToArray());
        }

        /// <summary>
        /// 358: every new control that shows amounts gets the default accounting unit.
        /// </summary>
        [TestMethod]
        public void NewControl_GetsTheDefaultAccountingUnit()
        {
            var unit = new AccountingUnit(2) { Id = 1 };
            var facade = new Mock<IPluginModelFacade>();
            facade.Setup(f => f.Default<IAccountingUnit>()).Returns(unit);
            var plugins = new JoinedPlugins(new PluginDefaultAccountingUnitResolver(), facade.Object);
            try
            {
                var control = new Mock<ControlStandard> { CallBase = true }.As<IControlDefaultAccountingUnit>();
                using ((ControlStandard)control.Object)
                {
                    control.VerifySet(c => c.DefaultAccountingUnit = unit);
                }
            }
            finally
            {
                plugins.Kernel.Stop();
            }
        }

        /// <summary>
        /// 127: every new control that takes circles by drag and drop gets the plugins that solve
        /// such drops.
        /// </summary>
        [TestMethod]
        public void NewControl_GetsTheDragDropSolvers()
        {
            var solver = new Mock<IPluginDragDropToAccountingCircleSolver>().Object;
            var plugins = new JoinedPlugins(new PluginControlStandardInitializationHelper(), solver);
            try
            {
                var control = new Mock<ControlStandard> { CallBase = true }.As<IControlDragDropToAccountingCircle>();
                using ((ControlStandard)control.Object)
                {
                    control.Verify(c => c.Set(new[] { solver }));
                }
            }
            finally
            {
                plugins.Kernel.Stop();
            }
        }

        /// <summary>
        /// 399: the tag kinds of circles are the three of the booking and those of the providers.
        /// </summary>
        [TestMethod]
        public void GetTagsKindAndDescription_JoinsTheProvidersKinds()
        {
            var provider = new Mock<IPluginAccountingCircleTagProvider>();
            provider.Setup(p => p.GetTagsKindAndDescription()).Returns(new[] { Tuple.Create("Tag.Datev.Export", "Exportiert") });
            var plugins = new JoinedPlugins(new PluginAccountingCircleTagCollector.PluginAccountingCircleTagCollector(), provider.Object);

            var kinds = plugins.Get<IPluginAccountingCircleTagCollector>().GetTagsKindAndDescription().Select(k => k.Item1).ToArray();

            CollectionAssert.AreEqual(new[] { "Tag.AccountingRowAccount.Completion", "Tag.AccountingCircle.Checked.Successfully",
                "Tag.AccountingCircle.Checked.NotSuccessfully", "Tag.Datev.Export" }, kinds);
        }
    }
}
