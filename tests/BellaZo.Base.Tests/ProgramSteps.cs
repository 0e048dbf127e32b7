using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using MelnoFen.Kernel.Classes;
using MelnoFen.Kernel.Interfaces;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.Base.Tests
{
    /// <summary>
    /// Steps on the started program (Shared/Program) that several tests take: the plugins that its
    /// kernel loaded, saving as its forms save, and plugins of parts that this build lacks held
    /// beside the loaded ones.
    /// </summary>
    internal static class ProgramSteps
    {
        public static IPluginTransactionDataFacade TransactionData => Get<IPluginTransactionDataFacade>();

        public static T Get<T>() where T : class, IPlugin => MicroKernel.Singleton.GetPlugin<T>();

        /// <summary>
        /// A new chart of accounts of the client with the number, saved as the program saves.
        /// </summary>
        public static Chart CreateChart(string number, string pattern = "") => Save(() => new Chart(Ui.Facade, pattern, number));

        /// <summary>
        /// Saves on the UI thread inside a clone of the kernel's transaction repeater, as the
        /// program's forms save. A failure is caught inside, so that the repeater asks no retry
        /// question, and fails the test.
        /// </summary>
        public static T Save<T>(Func<T> save)
        {
            var result = default(T);
            Exception failure = null;
            Assert.IsTrue(Ui.Run(() => Get<IPluginTransactionRepeater>().Clone("Test").Start(() =>
            {
                try
                {
                    result = save();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            })));
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return result;
        }

        public static void Save(Action save) => Save(() => { save(); return true; });

        /// <summary>
        /// The drafts of the chart's client around the day, read through the kernel's facade, by
        /// their document numbers.
        /// </summary>
        public static AccountingCircle[] ReadDrafts(Chart chart, DateTime date)
        {
            var query = new QueryByDateFieldParameter(chart.Client, null, TransactionDataEnum.Dynamic, date.AddDays(-1), date.AddDays(1));
            return TransactionData.GetAccountingCircles(query).GetResults(query).OrderBy(c => c.DocumentNumber).ToArray();
        }

        /// <summary>
        /// The journal of the client as the facade reads it from the booked data: journal number,
        /// document number, text and amount of each row.
        /// </summary>
        public static string[] ReadJournal(IMandatoryClient client) => TransactionData.GetAccountingCircles(new QueryByJournalParameter(client))
            .SelectMany(c => c.GetAccountingRows()).Cast<AccountingCircleRow>().OrderBy(r => r.Journal)
            .Select(r => r.Journal + " " + r.AccountingCircle.DocumentNumber + " " + r.AccountingCircle.Text + " " + r.Amount.ToString("0")).ToArray();
    }
}
