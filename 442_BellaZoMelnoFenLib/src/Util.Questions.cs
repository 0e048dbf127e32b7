using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    public static partial class Util
    {
        /// <summary>
        /// Asks whether to save changed data before going on: Yes saves, No discards, Cancel stays.
        /// </summary>
        public static DialogResult SaveCancelQuestion() =>
            MessageBox.Show("Die Daten wurden geändert. Sollen die Änderungen gespeichert werden?", "Änderungen speichern",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

        /// <summary>
        /// Asks whether changed data that can't be saved may be discarded; No is the default.
        /// </summary>
        public static bool DiscardQuestion() =>
            MessageBox.Show("Die Daten wurden geändert, können aber nicht gespeichert werden. Sollen die Änderungen verworfen werden?", "Änderungen verwerfen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;

        /// <summary>
        /// Asks whether to delete; No is the default.
        /// </summary>
        public static bool DeleteQuestion(string caption, string text) =>
            MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
    }
}
