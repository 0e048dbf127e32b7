using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Transactions;
using BellaZo.Base.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Moq;

namespace BellaZo.Base.Tests
{
    [TestClass]
    public class BookingTest
    {
        private static readonly DateTime _date = new DateTime(2024, 3, 15);

        /// <summary>
        /// 380 with 434: two circles booked through the kernel's facade (off the UI thread, as the
        /// booking form books) get the journal numbers 1 and 2 of their client and read back from
        /// the booked data as journal and as simple and full balances of the day.
        /// </summary>
        [TestMethod]
        public void Book_JournalAndBalancesReadBack()
        {
            var chart = ProgramSteps.CreateChart("110");
            var facade = ProgramSteps.TransactionData;

            facade.Book(chart.CreateCircle(_date, 119m, "Rechnung 1"));
            facade.Book(chart.CreateCircle(_date, 50m, "Rechnung 2"));

            Assert.AreEqual(2, facade.GetLastJournal(chart.Client));
            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 1 119", "2 B1 Rechnung 2 50" }, ProgramSteps.ReadJournal(chart.Client));
            var query = new QueryByDateParameter(chart.Client, null, TransactionDataEnum.RealData, _date, _date);
            var simple = facade.GetSimpleBalances(query).GetBalances(query).ToList();
            Assert.AreEqual(169m, simple.Single(b => b.Account.Number == "1200").Amount);
            Assert.AreEqual(-169m, simple.Single(b => b.Account.Number == "8400").Amount);
            var full = facade.GetFullBalances(query).GetBalances(query).Single(b => b.Account.Number == "1200");
            Assert.AreEqual(169m, full.DebitProgression);
            Assert.AreEqual(0m, full.CreditProgression);
        }

        /// <summary>
        /// 434: a circle dated on or before its client's finish date is refused by the booking's
        /// validation, and nothing is journaled.
        /// </summary>
        [TestMethod]
        public void Book_OnTheClientsFinishDate_IsRefused()
        {
            var chart = ProgramSteps.CreateChart("111");

            Assert.ThrowsException<ArgumentException>(() => ProgramSteps.TransactionData.Book(chart.CreateCircle(new DateTime(2000, 1, 1), 10m, "Zu spät")));

            Assert.AreEqual(0, ProgramSteps.TransactionData.GetLastJournal(chart.Client));
        }

        /// <summary>
        /// 380: a booking inside a transaction that is rolled back is neither stored nor announced;
        /// the booking after it is announced once its own transaction commits.
        /// </summary>
        [TestMethod]
        public void Book_InsideARolledBackTransaction_IsNeitherStoredNorAnnounced()
        {
            var chart = ProgramSteps.CreateChart("112");
            var facade = ProgramSteps.TransactionData;
            var announced = new List<string>();
            EventHandler<TypedEventArgs<IEnumerable<AccountingCircle>>> booked = (sender, e) =>
            {
                lock (announced)
                {
                    announced.AddRange(e.Argument.Select(c => c.Text));
                }
            };
            facade.Booked += booked;
            try
            {
                using (new TransactionScope())
                {
                    facade.Book(chart.CreateCircle(_date, 10m, "Verworfen"));
                }
                using (var scope = new TransactionScope())
                {
                    facade.Book(chart.CreateCircle(_date, 20m, "Gebucht"));
                    scope.Complete();
                }
                Ui.WaitUntil(() => { lock (announced) { return announced.Count > 0; } }, "Buchung angekündigt");
                Thread.Sleep(300);
            }
            finally
            {
                facade.Booked -= booked;
            }

            CollectionAssert.AreEqual(new[] { "Gebucht" }, announced);
            CollectionAssert.AreEqual(new[] { "1 B1 Gebucht 20" }, ProgramSteps.ReadJournal(chart.Client));
        }

        /// <summary>
        /// 380 with 434: a booked circle is completed by an account of an internal account type
        /// (cost centre): the row account is stored with the completion note in its text, and the
        /// circle gets the completion tag with the row account's id.
        /// </summary>
        [TestMethod]
        public void BookCompletion_AddsTheInternalAccountWithTagAndNote()
        {
            var chart = ProgramSteps.CreateChart("113");
            var costCentre = ProgramSteps.Save(() =>
            {
                var type = chart.Client.CreateInternalAccountType(chart.Type, false);
                Ui.Facade.Save(type);
                Ui.Facade.Save(new InternalAccountTypeData(type, "2", "Kostenstellen", "", null));
                var accountClass = new AccountClass(type);
                Ui.Facade.Save(accountClass);
                Ui.Facade.Save(new AccountClassData(accountClass, "1", "Verwaltung", ""));
                var account = new InternalAccount(accountClass);
                Ui.Facade.Save(account);
                Ui.Facade.Save(new AccountData(account, "K100", "Verwaltung", "", new DateTime(2000, 1, 1), AccountCategory.Nominal, SubtotalCondition.Normal));
                return account;
            });
            var circle = chart.CreateCircle(_date, 119m, "Rechnung");
            ProgramSteps.TransactionData.Book(circle);
            var row = (AccountingCircleRow)ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single().GetAccountingRows().Single();
            var completion = new AccountingRowAccount(row, costCentre, AccountingSide.Debit) { Text = "Miete" };
            row.Add(completion);

            ProgramSteps.TransactionData.BookCompletion(new[] { completion });

            var read = ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single().GetAccountingRows().Single();
            Assert.IsTrue(read.Books(costCentre, AccountingSide.Debit));
            StringAssert.StartsWith(completion.Text, "Miete / ");
            var tags = ProgramWithDatabase.Database.Query("SELECT `accounting_circle`, `kind`, `value` FROM `accounting_circle_tag`")
                .Where(r => Convert.ToInt32(r[0]) == circle.Id).Select(r => r[1] + " " + r[2]).ToArray();
            CollectionAssert.AreEqual(new[] { "Tag.AccountingRowAccount.Completion " + completion.Id }, tags);
        }

        /// <summary>
        /// 380 with 434 and 346: a modification of a booked circle books its reversal and the new
        /// circle under the next journal numbers and hands the modification to every book pipe,
        /// in the same transaction.
        /// </summary>
        [TestMethod]
        public void BookModifications_BooksReversalAndNewCircleAndRunsThePipes()
        {
            var chart = ProgramSteps.CreateChart("114");
            var existing = chart.CreateCircle(_date, 100m, "Rechnung");
            ProgramSteps.TransactionData.Book(existing);
            var modifications = new List<AccountingCircleModification> { new AccountingCircleModification(existing, chart.CreateCircle(_date, 80m, "Rechnung korrigiert")) };
            var pipe = new Mock<IPluginBookPipe>();

            ProgramWithDatabase.WithPlugins(() => ProgramSteps.TransactionData.BookModifications(modifications), pipe.Object);

            pipe.Verify(p => p.Pipe(modifications), Times.Once);
            CollectionAssert.AreEqual(new[] { "1 B1 Rechnung 100", "2 B1 Rechnung -100", "3 B1 Rechnung korrigiert 80" }, ProgramSteps.ReadJournal(chart.Client));
        }
    }
}
