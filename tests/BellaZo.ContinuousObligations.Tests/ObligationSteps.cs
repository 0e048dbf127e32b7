using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.Tests;
using BellaZo.ContinuousObligations.Lib;
using BellaZo.ContinuousObligations.Manage;
using BellaZo.MelnoFen.Lib;
using BellaZo.Tests.Shared;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using ContextMenu = BellaZo.Base.Tests.ContextMenu;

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
        /// through the context menu of its row in the journal, with the number and tags; as the
        /// facade reads it. The journal's window closes, unless it is to stay open.
        /// </summary>
        public static ContinuousObligation CreateFrom(AccountingCircle circle, string number, string tags = "", bool keepJournal = false)
        {
            var journal = Journal.Row(circle);
            ContextMenu.Click(journal, CREATE_FROM_TEMPLATE);
            var form = Ui.WaitForForm<FormContinuousObligation>();
            if (!keepJournal)
            {
                Ui.Run(() => journal.FindForm().Close(), journal);
            }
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
        /// Buchhaltung > Dauerschuldverhältnisse: the window's list with the obligation's row
        /// selected, as a right-click on it selects it.
        /// </summary>
        public static Control Row(ContinuousObligation obligation)
        {
            Ui.ClickMenu("Buchhaltung", "Dauerschuldverhältnisse");
            var form = Ui.WaitForForm<FormManagement>();
            var list = Ui.Find<ListView>(Ui.Find<Control>(form, "_list"), "_listView");
            Ui.WaitUntil(() => Ui.Run(() => list.Items.Cast<ListViewItem>().Any(i => i.Tag == obligation), form), obligation.Number + " in der Liste");
            Ui.Run(() =>
            {
                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().First(i => i.Tag == obligation).Selected = true;
            }, form);
            return list;
        }

        /// <summary>
        /// The window's list of tags with the tag's item selected, as a click on it selects it.
        /// </summary>
        public static Control Tag(FormManagement form, string tag)
        {
            var tags = Ui.Find<ListView>(Ui.Find<Control>(form, "_controlManagement"), "_listView");
            Ui.WaitUntil(() => Ui.Run(() => tags.Items.Cast<ListViewItem>().Any(i => i.Text == tag), form), tag + " in den Tags");
            Ui.Run(() =>
            {
                tags.SelectedItems.Clear();
                tags.Items.Cast<ListViewItem>().First(i => i.Text == tag).Selected = true;
            }, form);
            return tags;
        }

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
