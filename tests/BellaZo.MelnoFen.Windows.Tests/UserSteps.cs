using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaZo.Tests.Shared;

namespace BellaZo.MelnoFen.Windows.Tests
{
    /// <summary>
    /// Steps of a user in the running program beside those of Ui: answers its dialogs, each
    /// once, and finds the main menu of an entry.
    /// </summary>
    internal static class UserSteps
    {
        private static readonly HashSet<Form> _Answered = new HashSet<Form>();

        /// <summary>
        /// Waits for the dialog with the caption and closes it with the answer.
        /// </summary>
        public static void Answer(string caption, DialogResult answer)
        {
            var dialog = Wait(f => f.Text == caption);
            Ui.Run(() => dialog.DialogResult = answer, dialog);
        }

        /// <summary>
        /// Waits for the save dialog that suggests the file's name, enters the whole path and
        /// saves.
        /// </summary>
        public static void SaveAs(string fileName)
        {
            var name = System.IO.Path.GetFileName(fileName);
            var dialog = Wait(f => f.AcceptButton != null && f.Controls.OfType<ComboBox>().Any(c => c.Text == name));
            Ui.Run(() =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.Text == name).Text = fileName;
                dialog.AcceptButton.PerformClick();
            }, dialog);
        }

        private static Form Wait(System.Func<Form, bool> match)
        {
            var dialog = Ui.WaitForForm(f => f.Modal && !_Answered.Contains(f) && match(f), () => ProgramWithDatabase.Failure);
            _Answered.Add(dialog);
            return dialog;
        }
    }
}
