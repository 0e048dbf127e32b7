using System;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Base.Lib;
using BellaZo.Base.ReportJournal;
using C1.Win.C1FlexGrid;

namespace BellaZo.Tests.Shared
{
    /// <summary>
    /// Berichte > Journal... as the user runs it for the circles whose context functions the
    /// areas' tests click: the client chosen, the range of journal numbers set in its range control, executed.
    /// </summary>
    public static class Journal
    {
        /// <summary>
        /// The grid of a new journal window of the client that lists the circle of the journal
        /// number (or the numbers from it to the end), cancelled circles too where asked.
        /// </summary>
        public static C1FlexGrid Open(IMandatoryClient client, int journal, int end = 0, bool cancelled = false)
        {
            var open = Ui.Run(() => Application.OpenForms.Cast<Form>().ToArray());
            Ui.ClickMenu(Ui.MenuOf("Journal..."), "Journal...");
            var form = (FormJournal)Ui.WaitForForm(f => f is FormJournal && !open.Contains(f), () => ProgramWithDatabase.Failure);
            Ui.Run(() =>
            {
                form.ShowCancelation = cancelled;
                form.MandatoryClient = client;
                form.Begin = journal;
                form.End = Math.Max(journal, end);
                Ui.Find<Button>(form, "_buttonExecute").PerformClick();
            }, form);
            return Ui.Find<C1FlexGrid>(form, "_grid");
        }

        /// <summary>
        /// The grid of a new journal window over the circle's journal number, with the circle's
        /// row selected as a right-click on it selects it.
        /// </summary>
        public static C1FlexGrid Row(AccountingCircle circle) =>
            Base.Tests.ContextMenu.Select(Open(Ui.Run(() => circle.MandatoryClient), Ui.Run(() => circle.JournalMin.Value)), Ui.Run(() => circle.Text));
    }
}
