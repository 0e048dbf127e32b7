using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace BellaZo.ContinuousObligations.Tests
{
    /// <summary>
    /// Steps of a user with continuous obligations: a circle booked through the facade, an
    /// obligation made from it in the obligation window (050's context function), the window's
    /// fields and its save button.
    /// </summary>
    internal static class ObligationSteps
    {
        public const string CREATE_FROM_TEMPLATE = "Dauerschuldverhältnis aus Vorlage anlegen ...";

        public static readonly DateTime Begin = new DateTime(2026, 1, 1);

        /// <summary>
        /// On the 15th of every month.
        /// </summary>
        public static RecurringDates Monthly => new RecurringDates(15, Enumerable.Range(1, 12).ToArray());

        public static AccountingCircle BookCircle(Chart chart, DateTime date, decimal amount, string text)
        {
            var circle = chart.CreateCircle(date, amount, text);
            ProgramSteps.TransactionData.Book(circle);
            return ProgramSteps.TransactionData.GetAccountingCircles(circle.Id).Single();
        }

        /// <summary>
        /// A monthly obligation from the 1st of January 2026 on, made from the booked circle
        /// through its context function, with the number and tags; as the facade reads it.
        /// </summary>
        public static ContinuousObligation CreateFrom(AccountingCircle circle, string number, string tags = "")
        {
            BookingSteps.ClickContextFunction(new object[] { circle }, ContextFunctionCategory.Report, CREATE_FROM_TEMPLATE);
            var form = Ui.WaitForForm<FormContinuousObligation>();
            Fill(form, number, tags);
            Save(form);
            return Ui.Run(() => Ui.Facade.GetAvailable<ContinuousObligation>().Single(o => o.Number == number));
        }

        public static void Fill(FormContinuousObligation form, string number, string tags) => Ui.Run(() =>
        {
            Ui.Find<ControlNumberNameDescription>(form, "_controlNumberNameDescription").DisplayNumber = number;
            Ui.Find<ControlDatePicker>(form, "_controlDatePickerBegin").Date = Begin;
            Ui.Find<ControlRecurringDates>(form, "_controlRecurringDates").Dates = Monthly;
            Ui.Find<ControlTags>(form, "_controlTags").SetTagsAssigned(tags.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }, form);

        /// <summary>
        /// Clicks the save button, which must be enabled, and waits until the window closed.
        /// </summary>
        public static void Save(FormContinuousObligation form)
        {
            var button = Ui.Find<Button>(form, "_buttonSave");
            Assert.IsTrue(Ui.Run(() => button.Enabled, form), Ui.Run(() => form.Status, form));
            Ui.Run(() => button.PerformClick(), form);
            Ui.WaitUntil(() => form.IsDisposed, "Fenster geschlossen");
        }
    }
}
