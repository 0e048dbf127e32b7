/*
 * Shows a standard message box owned by the program's active form, so it stays in front of that
 * form, falling back to an unowned box when there is none.
 */
using System.Windows.Forms;

namespace BellaZo.MelnoFen.Lib
{
    /// <summary>
    /// Message boxes in front of the active form of the program.
    /// </summary>
    public static partial class MessageBoxEx
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) =>
            Show(text, caption, buttons, MessageBoxIcon.None);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var owner = Form.ActiveForm;
            // The active form is used as owner only when the call runs on that form's UI thread;
            // from another thread, or with no active form, the box is shown without an owner.
            return owner != null && !owner.InvokeRequired
                ? MessageBox.Show(owner, text, caption, buttons, icon)
                : MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
